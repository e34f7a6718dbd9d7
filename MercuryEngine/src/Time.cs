/*
 * Reads the engine's frame and fixed-step delta times on every access.
 */
namespace MercuryEngine
{
	public static class Time
	{
		public static float DeltaTime => InternalCalls.Time_GetDeltaTime();
		public static float FixedDeltaTime => InternalCalls.Time_GetFixedDeltaTime();
	}
}
