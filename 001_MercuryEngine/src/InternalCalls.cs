using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MercuryEngine
{
    internal static class InternalCalls
    {
        /// <summary>
        /// A zero handle gives null. Any other value has to be a live GCHandle, or FromIntPtr
        /// throws.
        /// </summary>
        private static object ResolveHandle(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;

            GCHandle gch = GCHandle.FromIntPtr(handle);
            return gch.Target;
        }
    }
}
