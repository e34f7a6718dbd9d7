using System;
using System.Collections.Generic;
using System.Globalization;
using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// Character animation playback on a sprite child entity.
    ///
    /// The clip asset keys listed in ClipAssets are resolved once; playback metadata
    /// (display name, next clip, duration, flipbook layout, texture handle, size and
    /// pivot) comes from AnimationTable. Clips with a following clip switch to it once
    /// their duration has elapsed.
    /// </summary>
    public class SpriteAnimator : Entity
    {
        // Child entity whose SpriteComponent/SpriteAnimationComponent are driven
        public string SpriteChildName = "Sprite";
        public string DefaultAnimation = "";      // named; played once on activation
        public string ClipAssets = "";            // ';'-separated clip asset keys to resolve

        // Clip asset keys taken from ClipAssets
        private readonly List<string> _clips = new List<string>();
        private Entity _sprite;
        private SpriteComponent _renderer;
        private SpriteAnimationComponent _flipbook;

        private string _current = "";             // asset name now playing - "" when none
        private float _elapsed;
        private bool _resolved;

        public string CurrentAnimation => _current.Length > 0 ? AnimationTable.NameOf(_current) : "N/A";

        public override void OnCreate()
        {
            Resolve();

            // first animation on creation, not after the first frame - FX otherwise
            // spend their opening frame blank
            if (DefaultAnimation != null && DefaultAnimation.Length > 0) SetAnimation(DefaultAnimation);
        }

        /// <summary>
        /// Runs once, from OnCreate or the first SetAnimation, whichever comes first. If the sprite
        /// child is missing, it is never searched for again and no clips are collected.
        /// </summary>
        private void Resolve()
        {
            if (_resolved) return;
            _resolved = true;

            for (int i = 0; i < ChildCount; i++)
            {
                Entity child = GetChild(i);
                // The first child with the matching name wins.
                if (child != null && child.Name == SpriteChildName) { _sprite = child; break; }
            }

            if (_sprite == null)
            {
                Debug.Warn("SpriteAnimator on " + Name + " has no \"" + SpriteChildName + "\" child");
                return;
            }

            _renderer = _sprite.GetComponent<SpriteComponent>();
            _flipbook = _sprite.GetComponent<SpriteAnimationComponent>();

            string[] names = (ClipAssets ?? "").Split(';');
            // Names are trimmed, and blank entries between ';' are dropped.
            for (int i = 0; i < names.Length; i++) if (names[i].Trim().Length > 0) _clips.Add(names[i].Trim());
        }

        // Chained clips: once the current clip's duration has elapsed, switch to its next clip.
        public override void OnUpdate()
        {
            if (!LevelController.DoUpdates || _current.Length == 0) return;

            // Next holds a display name passed to SetAnimation, so a special name such as KILL_ME
            // there runs that action when the clip ends.
            string next = AnimationTable.NextOf(_current);
            // Unchained or unknown clips play on without timing.
            if (next == "N/A") return;

            _elapsed += Time.DeltaTime;
            // A duration of 0 switches on the first update.
            if (_elapsed >= AnimationTable.DurationOf(_current)) SetAnimation(next);
        }

        /// <summary>
        /// Switches the displayed animation by name. The special names KILL_ME, RESET_LEVEL
        /// and CHECKPOINT destroy the entity, reset the level or return to the last
        /// checkpoint; a name without a matching clip hides the sprite.
        /// </summary>
        public void SetAnimation(string animName)
        {
            Resolve();
            if (animName == null || animName.Length == 0) return;

            switch (animName)
            {
                case "KILL_ME":
                    _current = "";
                    Destroy();
                    return;

                // back to the level's start
                case "RESET_LEVEL":
                    _current = "";
                    LevelController.Instance?.ResetLevel();
                    return;

                // back to the last checkpoint
                case "CHECKPOINT":
                    _current = "";
                    LevelController.Instance?.ReturnToCheckpoint();
                    return;
            }

            // Special names work even without a renderer; ordinary names need one.
            if (_renderer == null) return;
            // Requesting the animation already playing does not restart it.
            if (_current.Length > 0 && AnimationTable.NameOf(_current) == animName) return;

            // The first clip in ClipAssets order with the display name wins.
            for (int i = 0; i < _clips.Count; i++)
            {
                if (AnimationTable.NameOf(_clips[i]) != animName) continue;
                Play(_clips[i]);
                return;
            }

            // STOP is a deliberate stop and is not logged.
            if (animName != "STOP") Debug.Log("Failed to find animation: " + animName + " on " + Name);

            // no clip for it (or STOP): the sprite is hidden and playback stops
            _renderer.Texture = 0;
            _renderer.Enabled = false;
            if (_flipbook != null) _flipbook.Playing = false;
            _current = "";
        }

        private void Play(string asset)
        {
            // An asset missing from the table leaves the current state and timing unchanged.
            if (!AnimationTable.TryGet(asset, out AnimationTable.Clip clip)) return;

            _renderer.Texture = clip.Handle;
            _renderer.Enabled = true;

            if (_flipbook != null)
            {
                _flipbook.Columns = clip.Columns;
                // Flipbooks are single-row strips, and only multi-column clips animate.
                _flipbook.Rows = 1;
                _flipbook.FPS = clip.FPS;
                _flipbook.Loop = true;
                _flipbook.Restart();
                _flipbook.Playing = clip.Columns > 1;
            }

            // Mirrored clips negate the sprite child's local X scale, and every clip
            // offsets the child so that its pivot sits on the entity.
            TransformComponent transform = _sprite.GetComponent<TransformComponent>();
            if (transform != null)
            {
                transform.Scale = new Vector3(clip.Flipped ? -clip.Width : clip.Width, clip.Height, 1f);
                // Example: width 2 and PivotX 0.25 give an X offset of 0.5 (-0.5 when mirrored),
                // while a pivot of 0.5 leaves the child centred.
                transform.Translation = new Vector3((clip.Flipped ? clip.PivotX - 0.5f : 0.5f - clip.PivotX) * clip.Width, (0.5f - clip.PivotY) * clip.Height, 0f);
            }

            _current = asset;
            _elapsed = 0f;
        }
    }

    /// <summary>
    /// Process-wide cache of clip metadata, read once from Data/animations.txt.
    /// </summary>
    public static class AnimationTable
    {
        /// <summary>One clip: display name, following clip, duration, flipbook params, renderer handle, size and pivot.</summary>
        public struct Clip { public string Name, Next; public float Duration; public int Columns; public float FPS; public bool Flipped; public ulong Handle; public float Width, Height, PivotX, PivotY; }

        /// <summary>
        /// Null until first use; Load fills it.
        /// </summary>
        private static Dictionary<string, Clip> _clips;

        public static bool TryGet(string asset, out Clip clip)
        {
            Load();
            return _clips.TryGetValue(asset ?? "", out clip);
        }

        /// <summary>
        /// Unknown assets fall back to their own key as name, "N/A" as next and zero duration.
        /// </summary>
        public static string NameOf(string asset) { Clip c; return TryGet(asset, out c) ? c.Name : asset; }
        public static string NextOf(string asset) { Clip c; return TryGet(asset, out c) ? c.Next : "N/A"; }
        public static float DurationOf(string asset) { Clip c; return TryGet(asset, out c) ? c.Duration : 0f; }

        // current culture's decimal separator may be ',' - the table is always '.'
        private static float ParseFloat(string s) { float v; float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }

        private static void Load()
        {
            if (_clips != null) return;
            // Created before reading, so a missing file is reported once and lookups then find
            // nothing.
            _clips = new Dictionary<string, Clip>();

            string text = Assets.ReadTextFile("Data/animations.txt");

            if (text == null || text.Length == 0)
            {
                Debug.Error("Data/animations.txt is missing; no animation will play");
                return;
            }

            string[] lines = text.Replace("\r", "").Split('\n');
            for (int l = 0; l < lines.Length; l++)
            {
                string line = lines[l].Trim();
                if (line.Length == 0 || line[0] == '#') continue;

                string[] fields = line.Split('|');
                // Rows with fewer than 12 fields are skipped, and a later duplicate key replaces
                // the earlier row.
                if (fields.Length < 12) continue;

                // An unparsable handle becomes 0.
                ulong.TryParse(fields[7], out ulong handle);
                // Numbers that fail to parse read as 0. Columns truncate, so "3.7" gives 3, and
                // Flipped holds only for exactly "1".
                _clips[fields[0]] = new Clip
                {
                    Name = fields[1],
                    Next = fields[2],
                    Duration = ParseFloat(fields[3]),
                    Columns = (int)ParseFloat(fields[4]),
                    FPS = ParseFloat(fields[5]),
                    Flipped = fields[6] == "1",
                    Handle = handle,
                    Width = ParseFloat(fields[8]),
                    Height = ParseFloat(fields[9]),
                    PivotX = ParseFloat(fields[10]),
                    PivotY = ParseFloat(fields[11]),
                };
            }
        }
    }
}
