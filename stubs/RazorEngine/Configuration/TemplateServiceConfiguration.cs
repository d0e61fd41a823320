// Stand-in for RazorEngine's TemplateServiceConfiguration (RazorEngine.Configuration); not the real library.
using System.Collections.Generic;
using RazorEngine.Compilation.ReferenceResolver;

namespace RazorEngine.Configuration
{
    /// <summary>
    /// Settings a template service compiles with.
    /// </summary>
    public class TemplateServiceConfiguration : ITemplateServiceConfiguration
    {
        /// <summary>
        /// Compile templates with debug information.
        /// </summary>
        public bool Debug { get; set; }

        /// <summary>
        /// Namespaces imported into every template; "System" to begin with.
        /// </summary>
        public ISet<string> Namespaces { get; set; } = new HashSet<string> { "System" };

        /// <summary>
        /// Gives the assemblies templates are compiled against; null means the current ones.
        /// </summary>
        public IReferenceResolver ReferenceResolver { get; set; }
    }
}
