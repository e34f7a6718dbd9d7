using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace MercuryEngine
{
    // Enum metadata, resolved by full type name.
    internal static class ScriptReflection
    {
        // "Name=value;Name=value" in declaration order, plain values encoded as
        // a base-10 signed 64-bit integer.
        // Empty when the type is not an enum or cannot be resolved.
        public static string EnumMembers(string typeName)
        {
            // Used to give the editor the enum choices for an inspector field.
            Type type = Resolve(typeName);
            if (type == null || !type.IsEnum)
                return "";

            string[]  names  = Enum.GetNames(type);
            // Values come back in the same order as names, which is what lets the two be paired by
            // index.
            Array     values = Enum.GetValues(type);
            var       sb     = new StringBuilder();
            for (int i = 0; i < names.Length; i++)
            {
                if (i > 0) sb.Append(';');
                sb.Append(names[i]).Append('=')
                  .Append(Convert.ToInt64(values.GetValue(i))
                                 .ToString(CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        private static Type Resolve(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;

            // This covers the calling assembly and core types; otherwise every loaded assembly is
            // searched, and the first match wins.
            Type type = Type.GetType(typeName, throwOnError: false);
            if (type != null)
                return type;

            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                try { type = asm.GetType(typeName, throwOnError: false); }
                catch { continue; }
                if (type != null) return type;
            }
            return null;
        }
    }
}
