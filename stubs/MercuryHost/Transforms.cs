// Plain stand-in for the native MercuryEngine host (see README.md): translation, rotation and
// scale composed through the parent chain.
using MercuryEngine;
using N = System.Numerics;

namespace MercuryHost
{
    public sealed partial class World
    {
        private const float Degrees = 57.29578f;

        private static N.Vector3 ToN(Vector3 v) => new N.Vector3(v.X, v.Y, v.Z);
        private static Vector3 FromN(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        private static N.Quaternion ToN(Quaternion q) => new N.Quaternion(q.X, q.Y, q.Z, q.W);

        /// <summary>Local to world, row-vector convention: scale, then rotation, then translation, then the parent's.</summary>
        internal N.Matrix4x4 WorldMatrix(EntityData e)
        {
            N.Matrix4x4 local = N.Matrix4x4.CreateScale(ToN(e.Scale)) * N.Matrix4x4.CreateFromQuaternion(ToN(e.Rotation))
                                * N.Matrix4x4.CreateTranslation(ToN(e.Translation));
            EntityData parent = Data(e.Parent);
            return parent != null ? local * WorldMatrix(parent) : local;
        }

        internal N.Matrix4x4 ParentMatrix(EntityData e) => Data(e.Parent) is EntityData p ? WorldMatrix(p) : N.Matrix4x4.Identity;

        public Vector3 WorldPosition(ulong id) => FromN(WorldMatrix(Data(id)).Translation);

        internal void SetWorldPosition(EntityData e, Vector3 world)
        {
            N.Matrix4x4.Invert(ParentMatrix(e), out N.Matrix4x4 inverse);
            e.Translation = FromN(N.Vector3.Transform(ToN(world), inverse));
        }

        internal Quaternion WorldRotation(EntityData e) =>
            Data(e.Parent) is EntityData p ? WorldRotation(p) * e.Rotation : e.Rotation;

        internal void SetWorldRotation(EntityData e, Quaternion world)
        {
            Quaternion parent = Data(e.Parent) is EntityData p ? WorldRotation(p) : new Quaternion(0f, 0f, 0f, 1f);
            SetRotation(e, new Quaternion(-parent.X, -parent.Y, -parent.Z, parent.W) * world);
        }

        /// <summary>Sets the rotation from a quaternion; Rotation then reads its Euler radians.</summary>
        internal static void SetRotation(EntityData e, Quaternion q)
        {
            e.Rotation = q;
            e.Euler = new Vector3(
                System.MathF.Atan2(2f * (q.W * q.X + q.Y * q.Z), 1f - 2f * (q.X * q.X + q.Y * q.Y)),
                System.MathF.Asin(System.Math.Clamp(2f * (q.W * q.Y - q.Z * q.X), -1f, 1f)),
                System.MathF.Atan2(2f * (q.W * q.Z + q.X * q.Y), 1f - 2f * (q.Y * q.Y + q.Z * q.Z)));
        }

        /// <summary>Sets the rotation from Euler radians, converted as Quaternion.Euler converts degrees.</summary>
        internal static void SetEuler(EntityData e, Vector3 radians)
        {
            e.Euler = radians;
            e.Rotation = Quaternion.Euler(radians * Degrees);
        }

        internal Vector3 LossyScale(EntityData e)
        {
            Vector3 s = e.Scale;
            for (EntityData p = Data(e.Parent); p != null; p = Data(p.Parent))
                s = new Vector3(s.X * p.Scale.X, s.Y * p.Scale.Y, s.Z * p.Scale.Z);
            return s;
        }

        internal Vector3 TransformVector(EntityData e, Vector3 v, bool isPoint, bool inverse)
        {
            N.Matrix4x4 m = WorldMatrix(e);
            if (inverse)
                N.Matrix4x4.Invert(m, out m);
            return FromN(isPoint ? N.Vector3.Transform(ToN(v), m) : N.Vector3.TransformNormal(ToN(v), m));
        }
    }
}
