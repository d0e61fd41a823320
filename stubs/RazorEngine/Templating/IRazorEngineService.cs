// Stand-in for RazorEngine's IRazorEngineService (RazorEngine.Templating); not the real library.
using System;

namespace RazorEngine.Templating
{
    /// <summary>
    /// Compiles Razor templates and runs them against a model.
    /// </summary>
    public interface IRazorEngineService
    {
        /// <summary>
        /// Compiles the template under the given name (once for each name and text) and runs it
        /// with the model; returns the output.
        /// </summary>
        string RunCompile(string templateSource, string name, Type modelType = null, object model = null);
    }
}
