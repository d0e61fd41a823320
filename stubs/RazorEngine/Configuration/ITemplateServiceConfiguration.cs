// Stand-in for RazorEngine's ITemplateServiceConfiguration (RazorEngine.Configuration); not the real library.
using System.Collections.Generic;
using RazorEngine.Compilation.ReferenceResolver;

namespace RazorEngine.Configuration
{
    /// <summary>
    /// Settings a template service compiles with.
    /// </summary>
    public interface ITemplateServiceConfiguration
    {
        /// <summary>
        /// Compile templates with debug information.
        /// </summary>
        bool Debug { get; }

        /// <summary>
        /// Namespaces imported into every template.
        /// </summary>
        ISet<string> Namespaces { get; }

        /// <summary>
        /// Gives the assemblies templates are compiled against; null means the current ones.
        /// </summary>
        IReferenceResolver ReferenceResolver { get; }
    }
}
