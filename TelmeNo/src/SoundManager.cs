using System.Collections.Generic;
using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// The music + SFX manager.
    ///
    /// Voices are AudioSourceComponents on child entities named "Voice..." - SFX pick one
    /// round-robin and PlayOneShot; music plays on the "MusicA" child, which is kept across
    /// level loads. Clips come from the asset tables: sounds.txt (SFX) and music.txt
    /// (tables per scene).
    /// </summary>
    public class SoundManager : Entity
    {
        public int voiceCount = 6;
        private readonly List<AudioSourceComponent> _voices = new List<AudioSourceComponent>();
        private int _nextVoice;

        // the live manager - the static entry points go through it
        private static SoundManager _instance;

        /// <summary>
        /// Statics outlive every manager instance, so each play session starts silent, with no
        /// adopted music source and no scene.
        /// </summary>
        [OnPlayStart]
        private static void ResetForPlay()
        {
            _music = null;
            _currentMusic = "";
            _fadeIn = false;
            _fadeElapsed = 0f;
            _destVolume = 0f;
            _delaying = false;
            _delayElapsed = 0f;
            _rigScene = "";
        }

        public override void OnCreate()
        {
            // The newest manager becomes the target of the static calls.
            _instance = this;
            LoadClipTable();
            AdoptVoices();
        }

        /// <summary>
        /// Collects the voice children and, when no living music source exists yet, adopts
        /// the "MusicA" child as the music source, keeps it across level loads and fixes the
        /// scene whose song table is played.
        /// </summary>
        private void AdoptVoices()
        {
            Entity musicChild = null;

            for (int i = 0; i < ChildCount; i++)
            {
                Entity child = GetChild(i);
                if (child == null || child.Name == null) continue;

                AudioSourceComponent source = child.GetComponent<AudioSourceComponent>();
                if (source == null) continue;

                // A child counts as music or a voice only if it carries an AudioSourceComponent;
                // other children are ignored.
                if (child.Name == "MusicA") musicChild = child;
                else if (child.Name.StartsWith("Voice")) _voices.Add(source);
            }

            if (_voices.Count == 0)
                Debug.Warn("SoundManager found no voice children; sound effects will not play");

            // An earlier manager's music source that still exists is kept, and this level's MusicA
            // is left unused.
            if (_music == null || _music.Entity == null || !_music.Entity.Exists)
            {
                if (musicChild == null) { Debug.Warn("SoundManager found no MusicA child; no music will play"); }
                else
                {
                    Entity.DontDestroyOnLoad(musicChild);
                    _music = musicChild.GetComponent<AudioSourceComponent>();
                    _music.Loop = false;      // songs switch on their own
                    _rigScene = SceneKey();   // the song list on offer is the level's, frozen here
                }
            }

            ApplyVolumes();
        }

        // === Music ===

        public override void OnUpdate()
        {
            // Only the current instance advances fades and pauses, so a second live manager cannot
            // double the timing.
            if (_music == null || _instance != this) return;

            if (_fadeIn)
            {
                _fadeElapsed += Time.DeltaTime;
                // Progress clamps to 0..1, and a fade time of zero or less jumps straight to full
                // volume. With time 1 and 0.25 s elapsed, the volume is a quarter of the target.
                _music.Volume = Mathf.Lerp(0f, _destVolume, Mathf.Clamp01(_fadeTime <= 0f ? 1f : _fadeElapsed / _fadeTime));
                if (_fadeElapsed > _fadeTime) _fadeIn = false;
            }

            // 30-60 s of silence between songs.
            bool playing = _music.IsPlaying;
            // When a song ends, its name is cleared.
            if (!playing && _currentMusic.Length > 0) _currentMusic = "";

            if (playing) _delaying = false;

            // Entered once per silence: the pause length is drawn when the music stops, then
            // counted down.
            if (!_delaying && !playing)
            {
                _delayElapsed = 0f;
                _delayTime = Random.Range(30f, 60f);
                _delaying = true;
            }

            if (_delaying)
            {
                _delayElapsed += Time.DeltaTime;
                if (_delayElapsed > _delayTime)
                {
                    _delaying = false;
                    ChooseSong();
                }
            }
        }

        /// <summary>Plays the named sound effect on the next voice.</summary>
        public static void Play(string name)
        {
            _instance?.PlaySound(name);
        }

        /// <summary>Starts the named song; with fade it fades in over time seconds.</summary>
        public static bool PlayMusic(string name, bool fade = false, float time = 0.1f)
        {
            // Fails when no music source is adopted or the name is absent from the frozen scene's
            // table.
            if (_music == null || !TryGetMusic(name, out ulong clip)) return false;

            _currentMusic = name;
            _music.Clip = clip;
            _music.Loop = false;
            _music.Volume = GameState.MusicVolume;
            _music.Play();
            // Cancels any pause in progress so it cannot pick another song over this one.
            _delaying = false;

            if (fade)
            {
                _fadeIn = true;
                _fadeTime = time;
                _fadeElapsed = 0f;
                _destVolume = GameState.MusicVolume;
                // Starts at zero, and OnUpdate raises it to the target.
                _music.Volume = 0f;
            }
            else _fadeIn = false;

            return true;
        }

        // === Volume ===

        public static void SetSoundVolume(float volume)
        {
            GameState.SoundVolume = volume;
            _instance?.ApplyVolumes();
        }

        public static void SetMusicVolume(float volume)
        {
            GameState.MusicVolume = volume;
            if (_fadeIn) _destVolume = volume;          // the fade lands on the new target
            else if (_music != null) _music.Volume = volume;
        }

        private static void ChooseSong()
        {
            LoadClipTable();
            // With no table for the frozen scene, or an empty one, nothing plays. A new pause
            // starts on the next frame and the pick is retried after it.
            if (!_musicTables.TryGetValue(_rigScene, out var table) || table.Count == 0) return;

            // Picked by index over the key order, so each song in the table is equally likely.
            int pick = Random.Range(0, table.Count);
            int slot = 0;

            foreach (string name in table.Keys)
            {
                if (slot++ == pick) { PlayMusic(name, true, 1f); return; }
            }
        }

        private void PlaySound(string name)
        {
            if (_voices.Count == 0 || !TryGetClip(name, out ulong clip)) return;

            AudioSourceComponent voice = _voices[_nextVoice % _voices.Count];
            // Round-robin: with six voices, the seventh effect reuses the first voice.
            _nextVoice = (_nextVoice + 1) % _voices.Count;
            voice.PlayOneShot(clip, GameState.SoundVolume);
        }

        private void ApplyVolumes()
        {
            for (int i = 0; i < _voices.Count; i++) _voices[i].Volume = GameState.SoundVolume;
            // During a fade the music volume is left to the fade.
            if (_music != null && !_fadeIn) _music.Volume = GameState.MusicVolume;
        }

        private static bool TryGetClip(string name, out ulong handle)
        {
            LoadClipTable();
            if (name != null && _clips.TryGetValue(name, out handle)) return true;
            handle = 0;
            return false;
        }

        // music has one table per scene - resolve against the scene captured when the
        // music source was adopted
        private static bool TryGetMusic(string name, out ulong handle)
        {
            LoadClipTable();
            handle = 0;
            // An empty name never matches.
            if (name == null || name.Length == 0) return false;

            return _musicTables.TryGetValue(_rigScene, out var table) && table.TryGetValue(name, out handle);
        }

        // the active scene's file name without folder and extension - the key of its song table
        private static string SceneKey()
        {
            // Example: "Levels/Forest.scene" gives "Forest". A name beginning with a dot keeps it,
            // since only a dot after the first character is cut.
            string scene = SceneManager.ActiveScene ?? "";
            int separator = scene.LastIndexOfAny(new[] { '/', '\\' });
            if (separator >= 0) scene = scene.Substring(separator + 1);
            int dot = scene.LastIndexOf('.');
            if (dot > 0) scene = scene.Substring(0, dot);
            return scene;
        }

        // === Asset tables ===
        // sounds.txt : name|handle          music.txt : scene|name|handle
        // Loaded once.

        private static void LoadClipTable()
        {
            if (_clipsLoaded) return;
            // Set before reading, so a missing file is reported once and never retried.
            _clipsLoaded = true;

            string sounds = Assets.ReadTextFile("Data/sounds.txt");
            if (sounds == null || sounds.Length == 0)
            {
                Debug.Error("Data/sounds.txt is missing; nothing will be audible");
            }
            else
            {
                string[] lines = sounds.Replace("\r", "").Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (line.Length == 0 || line[0] == '#') continue;

                    string[] fields = line.Split('|');
                    if (fields.Length < 2) continue;
                    // Later lines overwrite earlier ones with the same name, and lines with an
                    // unparsable handle are dropped.
                    if (ulong.TryParse(fields[1], out ulong handle)) _clips[fields[0]] = handle;
                }

                // music.txt is read only when sounds.txt has content.
                string music = Assets.ReadTextFile("Data/music.txt");
                if (music == null || music.Length == 0)
                {
                    Debug.Error("Data/music.txt is missing; no music will play");
                }
                else
                {
                    lines = music.Replace("\r", "").Split('\n');
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i].Trim();
                        if (line.Length == 0 || line[0] == '#') continue;

                        string[] fields = line.Split('|');
                        // Rows need scene, name and handle; extra fields are ignored, and a
                        // duplicate scene and name replaces the earlier handle.
                        if (fields.Length < 3 || !ulong.TryParse(fields[2], out ulong handle)) continue;

                        if (!_musicTables.TryGetValue(fields[0], out Dictionary<string, ulong> table))
                            _musicTables[fields[0]] = table = new Dictionary<string, ulong>();
                        table[fields[1]] = handle;
                    }
                }
            }
        }

        // the one music component and its state survive the manager being recreated per level
        private static AudioSourceComponent _music;
        private static string _currentMusic = "";
        private static string _rigScene = "";
        private static float _fadeTime;
        private static float _fadeElapsed;
        private static bool _fadeIn;
        private static float _destVolume;
        private static float _delayTime;
        private static float _delayElapsed;
        private static bool _delaying;
        private static bool _clipsLoaded;

        // clip tables loaded from the data files
        private static readonly Dictionary<string, ulong> _clips = new Dictionary<string, ulong>();
        private static readonly Dictionary<string, Dictionary<string, ulong>> _musicTables = new Dictionary<string, Dictionary<string, ulong>>();
    }
}
