/*
 * Creates, updates and destroys engine meshes addressed by a ulong handle. Optional vertex streams
 * and indices that are null are sent as empty arrays, so the native side always gets arrays.
 * Positions are passed as given.
 */
using System.Runtime.CompilerServices;

namespace MercuryEngine
{
    public static class Mesh
    {
        public static ulong Create(Vector3[] positions, Vector3[] normals = null, Vector2[] uvs = null,
                                   Vector3[] tangents = null, uint[] indices = null, bool generateLightmapUVs = false)
        {
            return InternalCalls.Mesh_Create(positions, normals ?? System.Array.Empty<Vector3>(),
                                             uvs ?? System.Array.Empty<Vector2>(), tangents ?? System.Array.Empty<Vector3>(),
                                             indices ?? System.Array.Empty<uint>(), generateLightmapUVs);
        }

        /// <summary>
        /// Replaces the data of the mesh behind handle, using the same argument rules as Create,
        /// and returns the engine's bool result.
        /// </summary>
        public static bool Update(ulong handle, Vector3[] positions, Vector3[] normals = null, Vector2[] uvs = null,
                                  Vector3[] tangents = null, uint[] indices = null, bool generateLightmapUVs = false)
        {
            return InternalCalls.Mesh_Update(handle, positions, normals ?? System.Array.Empty<Vector3>(),
                                             uvs ?? System.Array.Empty<Vector2>(), tangents ?? System.Array.Empty<Vector3>(),
                                             indices ?? System.Array.Empty<uint>(), generateLightmapUVs);
        }

        public static bool Destroy(ulong handle) => InternalCalls.Mesh_Destroy(handle);
    }
}
