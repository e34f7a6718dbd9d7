using System.Collections.Generic;
using MercuryEngine;

namespace TelmeNo
{
    /// <summary>
    /// Everything that has to survive a scene change, in one place. Static rather than
    /// hung off LevelController so any script can read it without owning a reference.
    /// Reset runs at the start of each play session.
    /// </summary>
    public static class GameState
    {
        /// <summary>Power-up flags.</summary>
        public static bool HasDoubleJump;
        public static bool HasBombs;
        public static bool HasWallGrab;

        /// <summary>Whether play has started; cleared on Reset.</summary>
        public static bool GameStarted;

        /// <summary>A spawn position queued for the next scene to consume -- PlayerController takes it on Start.</summary>
        public static bool HasSpawnOverride;
        public static float SpawnX;
        public static float SpawnY;

        public const int MaxHitPoints = 100;
        public static int PlayerHitPoints = MaxHitPoints;

        /// <summary>Last checkpoint, carried across scenes: the scene name plus an arrival position in it.</summary>
        public static string CheckpointScene = "";
        public static float CheckpointX;
        public static float CheckpointY;

        /// <summary>Keys of events recorded this run. Run-scoped.</summary>
        public static readonly HashSet<string> DeadEvents = new HashSet<string>();

        /// <summary>Player settings, run-scoped.</summary>
        public static float SoundVolume = 1f;
        public static float MusicVolume = 0.5f;

        [OnPlayStart]
        public static void Reset()
        {
            // The volume settings are left alone here, so they carry over from one play session
            // into the next.
            HasWallGrab = HasBombs = HasDoubleJump = false;
            PlayerHitPoints = MaxHitPoints;
            GameStarted = false;
            HasSpawnOverride = false;
            CheckpointScene = "";
            // An empty CheckpointScene is what ReturnToCheckpoint reads as no checkpoint yet.
            CheckpointX = CheckpointY = 0f;
            DeadEvents.Clear();
        }

        /// <summary>
        /// Queues a spawn for the next scene. Calling it again before it is taken overwrites the
        /// first position.
        /// </summary>
        public static void SetSpawn(float x, float y)
        {
            HasSpawnOverride = true;
            SpawnX = x;
            SpawnY = y;
        }

        /// <summary>Take the pending spawn, if there is one, and clear it.</summary>
        public static bool TakeSpawn(out Vector2 position)
        {
            // The position is always written out, but it only counts when the return value is
            // true.
            position = new Vector2(SpawnX, SpawnY);
            bool had = HasSpawnOverride;
            // Cleared on read, so a queued spawn is used by one scene start only.
            HasSpawnOverride = false;
            return had;
        }
    }
}
