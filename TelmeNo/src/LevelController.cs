using System.Collections.Generic;
using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// Attach to a YSortParent in each level scene. Owns the fade, the scene
    /// transition and which scene the checkpoint points at.
    ///
    /// Fading is just each fade image's Color.A animated. The overlay starts black,
    /// so the first frame doesn't flash before the fade-in begins.
    /// </summary>
    public class LevelController : Entity
    {
        public float levelFadeTime = 2f;

        /// <summary>The fade rectangle's parent in these scenes.</summary>
        public string FadePanelName = "FadePanel";

        /// <summary>Where the player starts when no spawn is queued; both zero means unset.</summary>
        public float DefaultSpawnX;
        public float DefaultSpawnY;

        private enum LevelState { Playing, FadingIn, FadingOut, Loading }
        private LevelState _state = LevelState.FadingIn;

        public static LevelController Instance;
        /// <summary>Frozen during transitions. Static so every script can read it.</summary>
        public static bool DoUpdates = true;

        private float _fadeElapsed;
        private string _sceneToLoad = "";
        private Vector2 _positionToSet;
        private readonly List<UIImageComponent> _fadeImages = new List<UIImageComponent>();

        public override void OnCreate()
        {
            Instance = this;
            _state = LevelState.FadingIn;
            _fadeElapsed = 0f;
            // Player input and the simulation stay paused until the fade-in finishes.
            DoUpdates = false;
        }

        public override void OnStart()
        {
            Entity fade = FindEntityByName(FadePanelName) ?? FindEntityByName("FadeImage");
            if (fade != null)
            {
                Entity holder = fade.Parent;
                // Turns the fade panel's parent on if it is inactive, so the fade images can be
                // seen.
                if (holder != null && !holder.ActiveSelf)
                    holder.SetActive(true);
                CollectImages(fade);
            }
            if (_fadeImages.Count == 0)
                Debug.Warn("LevelController found no fade images; the screen will not fade");
            // Start black; the fade-in uncovers the level.
            SetFade(1f);
        }

        public override void OnUpdate()
        {
            switch (_state)
            {
                case LevelState.FadingIn:
                    _fadeElapsed += Time.DeltaTime;
                    // With levelFadeTime at 2, alpha falls from 1 to 0.5 after one second and
                    // reaches 0 at two. The clamp stops it going below 0 on the final frame.
                    SetFade(1f - Mathf.Clamp01(_fadeElapsed / levelFadeTime));

                    if (_fadeElapsed >= levelFadeTime)
                    {
                        _fadeElapsed = 0f;
                        _state = LevelState.Playing;
                        DoUpdates = true;
                    }
                    break;

                case LevelState.FadingOut:
                    // Set again on every frame, so scripts stay paused for the whole fade-out.
                    DoUpdates = false;
                    _fadeElapsed += Time.DeltaTime;
                    SetFade(Mathf.Clamp01(_fadeElapsed / levelFadeTime));

                    if (_fadeElapsed >= levelFadeTime)
                    {
                        _fadeElapsed = 0f;
                        // The scene loads on the frame after the screen is fully black.
                        _state = LevelState.Loading;
                    }
                    break;

                case LevelState.Loading:
                    // LoadLevel moves the state to Playing, so the load request is made only once.
                    LoadLevel();
                    break;

                case LevelState.Playing:
                    break;
            }

            // Ends the input frame in every state, also while updates are paused.
            Controls.EndFrame();
        }

        private void CollectImages(Entity root)
        {
            // Every UIImage in the fade subtree is collected, the root included, and they all fade
            // together.
            UIImageComponent img = root.GetComponent<UIImageComponent>();
            if (img != null) _fadeImages.Add(img);
            for (int i = 0; i < root.ChildCount; i++)
            {
                Entity child = root.GetChild(i);
                if (child != null) CollectImages(child);
            }
        }

        private void SetFade(float alpha)
        {
            for (int i = 0; i < _fadeImages.Count; i++)
            {
                Color c = _fadeImages[i].Color;
                // Only the alpha channel changes; each image keeps its own RGB colour.
                c.A = alpha;
                _fadeImages[i].Color = c;
            }
        }

        public void SetCheckpoint(float x, float y)
        {
            // The checkpoint is tied to the active scene, so returning to it reloads that scene.
            GameState.CheckpointScene = SceneName;
            GameState.CheckpointX = x;
            GameState.CheckpointY = y;
        }

        public string SceneName => SceneManager.ActiveScene;

        public void ReturnToCheckpoint()
        {
            // Health is refilled before the scene changes, so the next PlayerController starts
            // with full hit points.
            GameState.PlayerHitPoints = GameState.MaxHitPoints;
            // No checkpoint yet in this run -- fall back to the tutorial.
            string scene = GameState.CheckpointScene;
            Vector2 pos;
            // A null or empty scene name means no checkpoint has been set in this run.
            if (scene == null || scene.Length == 0)
            {
                scene = "TutorialHub";
                pos = new Vector2(-7f, -8f);
            }
            else
            {
                pos = new Vector2(GameState.CheckpointX, GameState.CheckpointY);
            }
            ChangeToScene(scene, pos);
        }

        public void ResetLevel()
        {
            // The reload uses the checkpoint position only when that checkpoint is in this scene,
            // otherwise the level's default spawn.
            ChangeToScene(SceneName,
                PlayerController.Instance != null && GameState.CheckpointScene == SceneName
                    ? new Vector2(GameState.CheckpointX, GameState.CheckpointY)
                    : new Vector2(DefaultSpawnX, DefaultSpawnY));
        }

        /// <summary>
        /// Fade out, then load the named scene -- PlayerController picks up the spawn
        /// position queued past the fade.
        /// </summary>
        public void ChangeToScene(string name, Vector2 position)
        {
            // An empty name is refused here, so the current scene goes on running without a fade.
            if (name == null || name.Length == 0)
            {
                Debug.Warn("ChangeToScene with no scene name");
                return;
            }
            DoUpdates = false;
            _sceneToLoad = name;
            _positionToSet = position;
            _state = LevelState.FadingOut;
        }

        private void LoadLevel()
        {
            // The spawn is queued just before the load, so the new scene's PlayerController takes
            // it in OnStart.
            GameState.SetSpawn(_positionToSet.X, _positionToSet.Y);
            _state = LevelState.Playing;
            // Scene files are looked up as "Scenes/<name>.mercury".
            SceneManager.LoadSceneAsync("Scenes/" + _sceneToLoad + ".mercury");
        }
    }
}
