// Stand-in for the native engine's internal-call registration (see README.md at the root):
// rewrites a MercuryEngine.dll so that every InternalCall extern forwards to MercuryHost.Engine.Call.
using System;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace MercuryHost.Bind
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string path = args[0];
            var resolver = new DefaultAssemblyResolver();
            resolver.AddSearchDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            ModuleDefinition module;
            using (var read = ModuleDefinition.ReadModule(path, new ReaderParameters { AssemblyResolver = resolver, InMemory = true }))
            {
                module = read;
                var externs = module.Types.SelectMany(t => t.Methods).Where(m => m.IsInternalCall).ToList();
                if (externs.Count == 0)
                    return 0; // bound already

                var host = new AssemblyNameReference("MercuryHost", new Version(1, 0, 0, 0));
                module.AssemblyReferences.Add(host);
                var call = new MethodReference("Call", module.TypeSystem.Object,
                    new TypeReference("MercuryHost", "Engine", module, host)) { HasThis = false };
                call.Parameters.Add(new ParameterDefinition(module.TypeSystem.String));
                call.Parameters.Add(new ParameterDefinition(new ArrayType(module.TypeSystem.Object)));

                foreach (MethodDefinition method in externs)
                    Forward(module, method, call);
                // The bound assembly is written back over the input file, whereas Mono registers
                // internal calls at run time and leaves the assembly unchanged.
                module.Write(path);
            }
            Console.WriteLine($"MercuryHost: bound the internal calls of {path}");
            return 0;
        }

        /// <summary>
        /// Body: pack the arguments into an object[], call the host, copy ref/out arguments back
        /// and unbox the result.
        /// </summary>
        private static void Forward(ModuleDefinition module, MethodDefinition method, MethodReference call)
        {
            method.IsInternalCall = false;
            method.IsIL = true;
            method.IsManaged = true;
            var body = new MethodBody(method);
            method.Body = body;
            var args = new VariableDefinition(new ArrayType(module.TypeSystem.Object));
            body.Variables.Add(args);
            ILProcessor il = body.GetILProcessor();

            il.Emit(OpCodes.Ldc_I4, method.Parameters.Count);
            il.Emit(OpCodes.Newarr, module.TypeSystem.Object);
            il.Emit(OpCodes.Stloc, args);
            foreach (ParameterDefinition p in method.Parameters)
            {
                TypeReference type = p.ParameterType is ByReferenceType byRef ? byRef.ElementType : p.ParameterType;
                il.Emit(OpCodes.Ldloc, args);
                il.Emit(OpCodes.Ldc_I4, p.Index);
                il.Emit(OpCodes.Ldarg, p);
                if (p.ParameterType.IsByReference)
                    il.Emit(OpCodes.Ldobj, type);
                if (type.IsValueType)
                    il.Emit(OpCodes.Box, type);
                il.Emit(OpCodes.Stelem_Ref);
            }
            // The host call is keyed by the bare method name only, unlike Mono's native
            // internal-call registration, which keys each call by namespace, type and method name.
            il.Emit(OpCodes.Ldstr, method.Name);
            il.Emit(OpCodes.Ldloc, args);
            il.Emit(OpCodes.Call, call);
            foreach (ParameterDefinition p in method.Parameters.Where(p => p.ParameterType.IsByReference))
            {
                TypeReference type = ((ByReferenceType)p.ParameterType).ElementType;
                il.Emit(OpCodes.Ldarg, p);
                il.Emit(OpCodes.Ldloc, args);
                il.Emit(OpCodes.Ldc_I4, p.Index);
                il.Emit(OpCodes.Ldelem_Ref);
                il.Emit(OpCodes.Unbox_Any, type);
                il.Emit(OpCodes.Stobj, type);
            }
            if (method.ReturnType.MetadataType == MetadataType.Void)
                il.Emit(OpCodes.Pop);
            else
                il.Emit(OpCodes.Unbox_Any, method.ReturnType);
            il.Emit(OpCodes.Ret);
        }
    }
}
