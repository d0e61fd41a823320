// Stand-in for RazorEngine's TypeContext (RazorEngine.Compilation); not the real library.
using System;
using System.Collections.Generic;

namespace RazorEngine.Compilation
{
    /// <summary>
    /// What is being compiled, as handed to a reference resolver.
    /// </summary>
    public class TypeContext
    {
        /// <summary>
        /// Creates the context of one template.
        /// </summary>
        public TypeContext(Type modelType, ISet<string> namespaces)
        {
            ModelType = modelType;
            Namespaces = namespaces;
        }

        /// <summary>
        /// The template's model type, or null.
        /// </summary>
        public Type ModelType { get; }

        /// <summary>
        /// Namespaces imported into the template.
        /// </summary>
        public ISet<string> Namespaces { get; }
    }
}
