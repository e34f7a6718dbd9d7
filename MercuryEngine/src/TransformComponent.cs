namespace MercuryEngine
{
	public class TransformComponent : Component
	{
		public Vector3 Rotation
		{
			get
			{
				InternalCalls.TransformComponent_GetRotation(Entity.ID, out Vector3 rotation);
				return rotation;
			}
			set
			{
				InternalCalls.TransformComponent_SetRotation(Entity.ID, ref value);
			}
		}

		// Rotation in degrees; Rotation itself is in radians.
		public Vector3 RotationDegrees
		{
			get
			{
				InternalCalls.TransformComponent_GetRotation(Entity.ID, out Vector3 rotation);
				// 57.29578 is 180 over pi; 1.5708 radians reads as about 90 degrees.
				return rotation * 57.29578f;
			}
			set
			{
				// 0.017453292 is pi over 180; 90 degrees is stored as about 1.5708 radians.
				Vector3 asRadians = value * 0.017453292f;
				InternalCalls.TransformComponent_SetRotation(Entity.ID, ref asRadians);
			}
		}

		public Vector3 Scale { get {
				InternalCalls.TransformComponent_GetScale(Entity.ID, out Vector3 scale);
				return scale;
			}
			set
			{
				InternalCalls.TransformComponent_SetScale(Entity.ID, ref value);
			}
		}

		public Vector3 Translation
		{
			get {
				InternalCalls.TransformComponent_GetTranslation(Entity.ID, out Vector3 translation);
				return translation;
			}
			set
			{
				InternalCalls.TransformComponent_SetTranslation(Entity.ID, ref value);
			}
		}

		public Vector3 WorldTranslation
		{
			// Unlike the local properties, world values are returned directly instead of through
			// out parameters.
			get => InternalCalls.TransformComponent_GetWorldTranslation(Entity.ID);
			set => InternalCalls.TransformComponent_SetWorldTranslation(Entity.ID, value);
		}

		public Quaternion LocalRotation
		{
			get => InternalCalls.TransformComponent_GetLocalRotationQuat(Entity.ID);
			set => InternalCalls.TransformComponent_SetLocalRotationQuat(Entity.ID, value);
		}

		public Quaternion WorldRotation
		{
			get => InternalCalls.TransformComponent_GetWorldRotationQuat(Entity.ID);
			set => InternalCalls.TransformComponent_SetWorldRotationQuat(Entity.ID, value);
		}

		public Vector3 LossyScale => InternalCalls.TransformComponent_GetLossyScale(Entity.ID);

		// Forward/Right/Up unit vectors in world space, via TransformDirection.
		// Normalized in case scale was applied.
		// Forward = +Z, Right = +X, Up = +Y.
		public Vector3 Forward => TransformDirection(new Vector3(0, 0, 1)).Normalized;
		/// <summary>
		/// Each call makes a native transform call, so cache the result in tight loops.
		/// </summary>
		public Vector3 Right   => TransformDirection(new Vector3(1, 0, 0)).Normalized;
		public Vector3 Up      => TransformDirection(new Vector3(0, 1, 0)).Normalized;

		// Maps a point from this entity's local space into world space.
		public Vector3 TransformPoint(Vector3 localPoint)
			=> InternalCalls.TransformComponent_TransformVector(Entity.ID, localPoint, true, false);

		// World -> local.
		public Vector3 InverseTransformPoint(Vector3 worldPoint)
			=> InternalCalls.TransformComponent_TransformVector(Entity.ID, worldPoint, true, true);

		// Direction transforms: no translation (`TransformPoint` adds translation).
		public Vector3 TransformDirection(Vector3 localDirection)
			=> InternalCalls.TransformComponent_TransformVector(Entity.ID, localDirection, false, false);

		public Vector3 InverseTransformDirection(Vector3 worldDirection)
			=> InternalCalls.TransformComponent_TransformVector(Entity.ID, worldDirection, false, true);

		/// <summary>
		/// Defaults the up hint to world +Y.
		/// </summary>
		public void LookAt(Vector3 worldTarget) => LookAt(worldTarget, new Vector3(0f, 1f, 0f));
		public void LookAt(Vector3 worldTarget, Vector3 worldUp)
		{
			// Measured from the world position, so parented entities aim correctly.
			Vector3 toTarget = worldTarget - WorldTranslation;
			if (toTarget.Length <= 1e-6f)
				return; // Target overlaps the entity. Defined as no-op rather than identity-rotate.

			// Only the world rotation is written; translation and scale stay unchanged.
			WorldRotation = Quaternion.LookRotation(toTarget, worldUp);
		}

		// Apply a relative rotation given in Euler degrees.
		// `worldSpace` controls which side the delta is applied on.
		public void Rotate(Vector3 eulerDegrees, bool worldSpace = false) {
			// Multiplying on the left applies the delta in world axes; on the right, in the
			// entity's own axes.
			Quaternion delta = Quaternion.Euler(eulerDegrees);
			if (worldSpace)
				WorldRotation = delta * WorldRotation;
			else
				LocalRotation = LocalRotation * delta;
		}

	}
}
