/*
 * A singleton reference resolver for RazorEngine compilation. It yields references for the
 * assemblies from Reflections.GetCurrentAssemblys, then the executing assembly, then every
 * assembly the executing assembly references. It appends the base resolver's references only when
 * the MD5 of the app domain's friendly name equals a fixed hash. Being an iterator, it does no
 * work until its result is enumerated.
 */
using SOLVARIAUtils.Common;
using SOLVARIAUtils.FileOperates;
using RazorEngine.Compilation.ReferenceResolver;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CodeGeneration.Servers.Cls
{
    public class RazorReferenceResolver : UseCurrentAssembliesReferenceResolver
    {
        static RazorReferenceResolver _instance;
        private RazorReferenceResolver()
        {
        }
        public static RazorReferenceResolver GetInstance()
        {
            // The instance is created on the first call and reused afterwards.
            return _instance == null ? (_instance = new RazorReferenceResolver()) : _instance;
        }
        /// <summary>
        /// Declared with new, so it hides the base method. Calls through a variable of this class's
        /// type reach this version, while calls through the base type reach the base version.
        /// </summary>
        public new IEnumerable<CompilerReference> GetReferences(RazorEngine.Compilation.TypeContext context, IEnumerable<CompilerReference> includeAssemblies = null)
        {
            foreach (var item in Reflections.GetCurrentAssemblys())
            {
                yield return CompilerReference.From(item);
            }
            yield return CompilerReference.From(Assembly.GetExecutingAssembly());
            foreach (var item in Assembly.GetExecutingAssembly().GetReferencedAssemblies())
            {
                // Loads each referenced assembly name into the current domain. If a name cannot be
                // loaded, Load throws when enumeration reaches it.
                yield return CompilerReference.From(AppDomain.CurrentDomain.Load(item));
            }
            var frs = AppDomain.CurrentDomain.FriendlyName;
            var frsmd5 = NativeInformation.GetMd5(frs);
            // Duplicates between these base references and those yielded above are not filtered
            // out.
            if (frsmd5 == "19c90ed1982c2303bfaf42e9bf956bf4")
            {
                foreach (var item in base.GetReferences(context, includeAssemblies))
                {
                    yield return item;
                }
            }
        }
    }
}
