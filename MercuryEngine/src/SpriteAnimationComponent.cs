/*
 * Exposes a sprite-sheet animation's settings on the entity that owns this component. Every
 * property reads or writes engine-side state through InternalCalls keyed by Entity.ID, so nothing
 * is cached here. Time is read-only, and restarting is a separate method call rather than a
 * property write.
 */
namespace MercuryEngine
{
	public class SpriteAnimationComponent : Component
	{
		public int Columns
		{
			get => InternalCalls.SpriteAnimationComponent_GetColumns(Entity.ID);
			set => InternalCalls.SpriteAnimationComponent_SetColumns(Entity.ID, value);
		}

		public int Rows
		{
			get => InternalCalls.SpriteAnimationComponent_GetRows(Entity.ID);
			set => InternalCalls.SpriteAnimationComponent_SetRows(Entity.ID, value);
		}

		public int FrameCount
		{
			get => InternalCalls.SpriteAnimationComponent_GetFrameCount(Entity.ID);
			set => InternalCalls.SpriteAnimationComponent_SetFrameCount(Entity.ID, value);
		}

		public float FPS
		{
			get => InternalCalls.SpriteAnimationComponent_GetFPS(Entity.ID);
			set => InternalCalls.SpriteAnimationComponent_SetFPS(Entity.ID, value);
		}

		public bool Loop
		{
			get => InternalCalls.SpriteAnimationComponent_GetLoop(Entity.ID);
			set => InternalCalls.SpriteAnimationComponent_SetLoop(Entity.ID, value);
		}

		public bool Playing
		{
			get => InternalCalls.SpriteAnimationComponent_GetPlaying(Entity.ID);
			set => InternalCalls.SpriteAnimationComponent_SetPlaying(Entity.ID, value);
		}

		public int StartFrame
		{
			get => InternalCalls.SpriteAnimationComponent_GetStartFrame(Entity.ID);
			set => InternalCalls.SpriteAnimationComponent_SetStartFrame(Entity.ID, value);
		}

		public float Time => InternalCalls.SpriteAnimationComponent_GetTime(Entity.ID);

		public void Restart() => InternalCalls.SpriteAnimationComponent_Restart(Entity.ID);

		public float Duration
		{
			get
			{
				// A positive FrameCount takes priority; otherwise the whole grid counts, so 4
				// columns by 3 rows gives 12 frames.
				int frames = FrameCount > 0 ? FrameCount : Columns * Rows;
				float fps = FPS;
				// 12 frames at 24 FPS gives 0.5 seconds. Zero frames or a non-positive FPS returns
				// 0 instead of dividing.
				return (frames > 0 && fps > 0f) ? frames / fps : 0f;
			}
		}
	}
}
