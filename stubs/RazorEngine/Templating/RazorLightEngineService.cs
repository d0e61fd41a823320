// Stand-in for RazorEngine's template service (RazorEngine.Templating); not the real library. It hands on to RazorLight.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis;
using RazorEngine.Compilation;
using RazorEngine.Compilation.ReferenceResolver;
using RazorEngine.Configuration;
using RazorLight;

namespace RazorEngine.Templating
{
    /// <summary>
    /// Template service that compiles and renders through RazorLight: the configured namespaces are
    /// imported, output is not HTML-encoded, and a public model type becomes the template's model.
    /// </summary>
    internal class RazorLightEngineService : IRazorEngineService
    {
        private static readonly Regex ModelDirective = new Regex(@"^\s*@(model|inherits)\s", RegexOptions.Multiline);

        private readonly ITemplateServiceConfiguration _config;
        private readonly object _lock = new object();
        private readonly HashSet<string> _referencePaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private RazorLightEngine _engine;

        public RazorLightEngineService(ITemplateServiceConfiguration config)
        {
            _config = config;
        }

        /// <summary>
        /// Compiles the template (once for each name and text) and renders it with the model.
        /// </summary>
        public string RunCompile(string templateSource, string name, Type modelType = null, object model = null)
        {
            if (templateSource == null)
            {
                throw new ArgumentNullException(nameof(templateSource));
            }
            if (modelType == null && model != null)
            {
                modelType = model.GetType();
            }
            // RazorLight leaves out its default namespaces for templates given as text, so the
            // configured ones are written at the top of the template.
            var header = new StringBuilder();
            foreach (var ns in _config.Namespaces ?? new HashSet<string>())
            {
                header.Append("@using ").Append(ns).Append('\n');
            }
            if (modelType != null && modelType.IsVisible && !ModelDirective.IsMatch(templateSource))
            {
                header.Append("@model ").Append(CSharpName(modelType)).Append('\n');
            }
            var source = header + templateSource;
            var key = (name ?? "template") + ":" + Hash(source);
            var engine = GetEngine(modelType);
            // RazorLight is asynchronous; running it on the pool keeps a UI thread from waiting on itself.
            return Task.Run(() => engine.CompileRenderStringAsync<object>(key, source, model)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The RazorLight engine, built again when the resolver names an assembly it lacks.
        /// </summary>
        private RazorLightEngine GetEngine(Type modelType)
        {
            var resolver = _config.ReferenceResolver ?? new UseCurrentAssembliesReferenceResolver();
            var include = new List<CompilerReference> { CompilerReference.From(typeof(RazorLightEngine).Assembly) };
            if (modelType != null)
            {
                include.Add(CompilerReference.From(modelType.Assembly));
            }
            var paths = resolver.GetReferences(new TypeContext(modelType, _config.Namespaces), include)
                .Select(r => r.Location)
                .Where(p => !string.IsNullOrEmpty(p))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            lock (_lock)
            {
                if (_engine == null || paths.Any(p => !_referencePaths.Contains(p)))
                {
                    _referencePaths.UnionWith(paths);
                    _engine = new RazorLightEngineBuilder()
                        .UseNoProject()
                        .UseMemoryCachingProvider()
                        .DisableEncoding()
                        .EnableDebugMode(_config.Debug)
                        .SetOperatingAssembly(typeof(RazorLightEngineService).Assembly)
                        .AddMetadataReferences(_referencePaths.Select(p => (MetadataReference)MetadataReference.CreateFromFile(p)).ToArray())
                        .Build();
                }
                return _engine;
            }
        }

        /// <summary>
        /// The type as written in C# source, e.g. global::System.Collections.Generic.List&lt;int&gt;.
        /// </summary>
        private static string CSharpName(Type type)
        {
            if (type.IsArray)
            {
                return CSharpName(type.GetElementType()) + "[" + new string(',', type.GetArrayRank() - 1) + "]";
            }
            var name = type.Name;
            var tick = name.IndexOf('`');
            if (tick >= 0)
            {
                name = name.Substring(0, tick);
            }
            if (type.IsGenericType)
            {
                name += "<" + string.Join(", ", type.GetGenericArguments().Select(CSharpName)) + ">";
            }
            if (type.IsNested)
            {
                return CSharpName(type.DeclaringType) + "." + name;
            }
            return "global::" + (string.IsNullOrEmpty(type.Namespace) ? "" : type.Namespace + ".") + name;
        }

        /// <summary>
        /// Short hash of the template text, so changed text compiles again.
        /// </summary>
        private static string Hash(string text)
        {
            var bytes = SHA256.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(bytes, 0, 8);
        }
    }
}
