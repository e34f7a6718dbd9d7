/*
 * Finds every static method marked OnPlayStart in all loaded assemblies and calls each
 * parameterless one. RunAll walks the assemblies, then their types, then each type's own static
 * methods, both public and non-public. A hook that takes arguments is skipped with a warning. A
 * hook that throws is logged and does not stop the others. The return value packs the call count
 * and whether any call failed.
 */
using System;
using System.Reflection;

namespace MercuryEngine
{
    // Marks a parameterless static method to run when Play Mode starts.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public sealed class OnPlayStartAttribute : Attribute { }

    internal static class PlayStartHooks
    {
        // Returns the number of hooks invoked. Negative when any hook threw.
        public static int RunAll()
        {
            int ran = 0;
            bool failed = false;

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // When some types fail to load, the ones that did load are kept and null
                    // entries are skipped, so hooks in the rest of the assembly still run.
                    types = Array.Empty<Type>();
                    foreach (Type loaded in ex.Types)
                        if (loaded != null) types = Append(types, loaded);
                }

                foreach (Type type in types)
                {
                    MethodInfo[] methods;
                    try
                    {
                        // Only static methods are searched, so OnPlayStart on an instance method
                        // is never found.
                        methods = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic |
                                                  BindingFlags.Static | BindingFlags.DeclaredOnly);
                    }
                    catch
                    {
                        // A type whose methods cannot be listed is skipped, so the scan is not
                        // aborted.
                        continue;
                    }

                    foreach (MethodInfo method in methods)
                    {
                        if (method.GetCustomAttribute<OnPlayStartAttribute>() == null)
                            continue;

                        if (method.GetParameters().Length != 0)
                        {
                            Debug.Warn($"[OnPlayStart] {type.FullName}.{method.Name} takes arguments, " +
                                       "so it was not called. The method must be parameterless.");
                            continue;
                        }

                        try
                        {
                            // ran goes up before the call, so a hook that throws still counts
                            // toward the total.
                            ran++;
                            method.Invoke(null, null);
                        }
                        catch (Exception ex)
                        {
                            failed = true;
                            // Invoke wraps the hook's exception in a TargetInvocationException, so
                            // the inner message is the hook's own.
                            Debug.Error($"[OnPlayStart] {type.FullName}.{method.Name} threw: " +
                                        $"{(ex.InnerException ?? ex).Message}");
                        }
                    }
                }
            }

            // With 3 hooks that succeed and one that throws, the result is -4. When every hook
            // throws it is still negative.
            return failed ? -ran : ran;
        }

        /// <summary>
        /// Copies into a new array one slot longer on each call. It is used only on the
        /// partial-load path.
        /// </summary>
        private static Type[] Append(Type[] array, Type value)
        {
            var next = new Type[array.Length + 1];
            Array.Copy(array, next, array.Length);
            next[array.Length] = value;
            return next;
        }
    }
}
