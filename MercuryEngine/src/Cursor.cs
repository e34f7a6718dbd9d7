/*
 * Reads and writes the native cursor state. Cursor_SetState takes lock mode and visibility
 * together, so each setter first reads the other value back to keep it unchanged.
 */
namespace MercuryEngine
{
    public static class Cursor
    {
        public static CursorLockMode LockState
        {
            get => (CursorLockMode)InternalCalls.Cursor_GetLockMode();
            set => InternalCalls.Cursor_SetState((int)value, Visible);
        }

        public static bool Visible
        {
            get => InternalCalls.Cursor_GetVisible();
            set => InternalCalls.Cursor_SetState(InternalCalls.Cursor_GetLockMode(), value);
        }
    }
}
