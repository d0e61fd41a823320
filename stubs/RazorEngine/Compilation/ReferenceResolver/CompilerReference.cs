// Stand-in for RazorEngine's CompilerReference (RazorEngine.Compilation.ReferenceResolver); not the real library.
using System;
using System.Reflection;

namespace RazorEngine.Compilation.ReferenceResolver
{
    /// <summary>
    /// One assembly a template is compiled against.
    /// </summary>
    public class CompilerReference
    {
        private CompilerReference(Assembly assembly)
        {
            Assembly = assembly;
        }

        /// <summary>
        /// The referenced assembly.
        /// </summary>
        public Assembly Assembly { get; }

        /// <summary>
        /// The file the assembly was loaded from; empty for an assembly made in memory.
        /// </summary>
        public string Location
        {
            get
            {
                return Assembly.IsDynamic ? string.Empty : Assembly.Location;
            }
        }

        /// <summary>
        /// A reference to a loaded assembly.
        /// </summary>
        public static CompilerReference From(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }
            return new CompilerReference(assembly);
        }
    }
}
