// Stand-in for RazorEngine's IReferenceResolver (RazorEngine.Compilation.ReferenceResolver); not the real library.
using System.Collections.Generic;

namespace RazorEngine.Compilation.ReferenceResolver
{
    /// <summary>
    /// Gives the assemblies a template is compiled against.
    /// </summary>
    public interface IReferenceResolver
    {
        /// <summary>
        /// References for the template in context, including includeAssemblies.
        /// </summary>
        IEnumerable<CompilerReference> GetReferences(TypeContext context, IEnumerable<CompilerReference> includeAssemblies = null);
    }
}
