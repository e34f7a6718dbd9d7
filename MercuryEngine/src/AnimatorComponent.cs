/*
 * Forwards animator parameter writes and reads, trigger firing and direct state playback to the
 * native engine, keyed by the owning entity's ID. Nothing is cached on the C# side, so every call
 * reads or writes live native state.
 */
namespace MercuryEngine
{
    public class AnimatorComponent : Component
    {
        public void SetFloat(string name, float value)  => InternalCalls.AnimatorComponent_SetFloat(Entity.ID, name, value);
        public void SetBool(string name, bool value)    => InternalCalls.AnimatorComponent_SetBool(Entity.ID, name, value);
        public void SetTrigger(string name)             => InternalCalls.AnimatorComponent_SetTrigger(Entity.ID, name);
        public float GetFloat(string name)              => InternalCalls.AnimatorComponent_GetFloat(Entity.ID, name);
        public bool GetBool(string name)                => InternalCalls.AnimatorComponent_GetBool(Entity.ID, name);
        public void Play(string stateName)              => InternalCalls.AnimatorComponent_Play(Entity.ID, stateName);
    }
}
