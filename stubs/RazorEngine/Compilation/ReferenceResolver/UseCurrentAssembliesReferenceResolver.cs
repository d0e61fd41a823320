// Stand-in for RazorEngine's UseCurrentAssembliesReferenceResolver (RazorEngine.Compilation.ReferenceResolver); not the real library.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RazorEngine.Compilation.ReferenceResolver
{
    /// <summary>
    /// Compiles templates against every assembly loaded in the current domain.
    /// </summary>
    public class UseCurrentAssembliesReferenceResolver : IReferenceResolver
    {
        /// <summary>
        /// The loaded assemblies that have a file, then includeAssemblies.
        /// </summary>
        public IEnumerable<CompilerReference> GetReferences(TypeContext context, IEnumerable<CompilerReference> includeAssemblies = null)
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location))
                .Select(CompilerReference.From);
            return includeAssemblies == null ? loaded : loaded.Concat(includeAssemblies);
        }
    }
}
