/*
 * Forwards playback control and state queries for the owning entity's particle system to the
 * engine, one call each. Nothing is cached here, so IsPlaying, IsPaused and ParticleCount ask the
 * engine on every read.
 */
namespace MercuryEngine
{
    public class ParticleSystemComponent : Component
    {
        public void Play()           => InternalCalls.ParticleSystemComponent_Play(Entity.ID);
        public void Stop()           => InternalCalls.ParticleSystemComponent_Stop(Entity.ID);
        public void Pause()          => InternalCalls.ParticleSystemComponent_Pause(Entity.ID);
        public void Clear()          => InternalCalls.ParticleSystemComponent_Clear(Entity.ID);
        /// <summary>
        /// count is passed to the engine unchecked, and no range is enforced here.
        /// </summary>
        public void Emit(int count)  => InternalCalls.ParticleSystemComponent_Emit(Entity.ID, count);

        public bool IsPlaying        => InternalCalls.ParticleSystemComponent_IsPlaying(Entity.ID);
        public bool IsPaused         => InternalCalls.ParticleSystemComponent_IsPaused(Entity.ID);
        public int ParticleCount     => InternalCalls.ParticleSystemComponent_GetParticleCount(Entity.ID);
    }
}
