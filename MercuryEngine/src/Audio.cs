using System;

namespace MercuryEngine
{
    /// <summary>Audio output mode, mirroring MercuryEngine's Audio::Mode.</summary>
    public enum AudioOutputMode
    {
        /// <summary>
        /// Numeric values are cast to and from int for native calls, so they must match the native
        /// enum order.
        /// </summary>
        MixerProcessing = 0, // decode, resample, spatial 2D & 3D
        Normal = 1,          // decode, resample, channel-map only; no spatial
        Bitstream = 2,       // passthrough to the HDMI / S/PDIF sink
        Null = 3,            // everything muted
    }

    public static class Audio
    {
        /// <summary>Sets the live value of a VCA or send-bus volume parameter by name.</summary>
        public static void SetMixerParameter(string name, float value) => InternalCalls.Audio_SetMixerParameter(name, value);

        /// <summary>Blends toward the named mixer snapshot.</summary>
        public static void SetSnapshot(string name) => InternalCalls.Audio_SetSnapshot(name);

        /// <summary>
        /// The global audio output mode (mixer / normal / bitstream / null).
        /// </summary>
        public static AudioOutputMode OutputMode
        {
            // The int from native is cast unchecked; a value outside 0..3 is kept as an unnamed
            // enum value.
            get => (AudioOutputMode)InternalCalls.Audio_GetOutputMode();
            set => InternalCalls.Audio_SetOutputMode((int)value);
        }
    }

    /// <summary>
    /// Playback controls and settings for this entity's audio source, each read from or written to
    /// native on every access.
    /// </summary>
    public class AudioSourceComponent : Component
    {
        public void Play()                  => InternalCalls.AudioSourceComponent_Play(Entity.ID);
        public void Stop()                  => InternalCalls.AudioSourceComponent_Stop(Entity.ID);
        public void Pause()                 => InternalCalls.AudioSourceComponent_Pause(Entity.ID);
        public void UnPause()               => InternalCalls.AudioSourceComponent_UnPause(Entity.ID);

        /// <summary>
        /// Play the component's own clip once, layered over any running playback.
        /// </summary>
        public void PlayOneShot(float volumeScale = 1f)     => InternalCalls.AudioSourceComponent_PlayOneShot(Entity.ID, 0, volumeScale);

        public bool IsPlaying   => InternalCalls.AudioSourceComponent_IsPlaying(Entity.ID);

        public float Volume
        {
            get => InternalCalls.AudioSourceComponent_GetVolume(Entity.ID);
            set => InternalCalls.AudioSourceComponent_SetVolume(Entity.ID, value);
        }

        public float Pitch
        {
            get => InternalCalls.AudioSourceComponent_GetPitch(Entity.ID);
            set => InternalCalls.AudioSourceComponent_SetPitch(Entity.ID, value);
        }

        public bool Mute
        {
            get => InternalCalls.AudioSourceComponent_GetMute(Entity.ID);
            set => InternalCalls.AudioSourceComponent_SetMute(Entity.ID, value);
        }

        public bool Loop
        {
            get => InternalCalls.AudioSourceComponent_GetLoop(Entity.ID);
            set => InternalCalls.AudioSourceComponent_SetLoop(Entity.ID, value);
        }

        /// <summary>
        /// Raw asset handle; 0 means no clip.
        /// </summary>
        public UInt64 Clip
        {
            get => InternalCalls.AudioSourceComponent_GetClip(Entity.ID);
            set => InternalCalls.AudioSourceComponent_SetClip(Entity.ID, value);
        }

        /// <summary>Play a specific clip once, layered over any running playback.</summary>
        public void PlayOneShot(UInt64 clip, float volumeScale = 1f) => InternalCalls.AudioSourceComponent_PlayOneShot(Entity.ID, clip, volumeScale);

        /// <summary>
        /// Play an AudioClip once, layered over any running playback.
        /// A null clip plays with a zero clip handle.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => InternalCalls.AudioSourceComponent_PlayOneShot(Entity.ID, clip?.Id ?? 0, volumeScale);
    }

    /// <summary>
    /// The point an AudioSource is heard from in 3D.
    /// </summary>
    public class AudioListenerComponent : Component { }
}
