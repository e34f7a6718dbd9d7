/*
 * Exposes the mesh handle and submesh index of the entity's mesh component. Each access is a
 * native call keyed on the owning Entity's ID.
 */
using System.Runtime.CompilerServices;

namespace MercuryEngine
{
    public class MeshComponent : Component
    {
        public ulong Mesh
        {
            get => InternalCalls.MeshComponent_GetMesh(Entity.ID);
            set => InternalCalls.MeshComponent_SetMesh(Entity.ID, value);
        }

        public int SubmeshIndex
        {
            get => InternalCalls.MeshComponent_GetSubmeshIndex(Entity.ID);
            set => InternalCalls.MeshComponent_SetSubmeshIndex(Entity.ID, value);
        }
    }
}
