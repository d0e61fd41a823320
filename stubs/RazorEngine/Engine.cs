// Stand-in for RazorEngine's Engine (RazorEngine); not the real library.
using RazorEngine.Configuration;
using RazorEngine.Templating;

namespace RazorEngine
{
    /// <summary>
    /// Holds the service that templates are compiled and run with.
    /// </summary>
    public static class Engine
    {
        private static IRazorEngineService _razor;

        /// <summary>
        /// The shared template service; made with a default configuration when none was set.
        /// </summary>
        public static IRazorEngineService Razor
        {
            get
            {
                if (_razor == null)
                {
                    _razor = RazorEngineService.Create(new TemplateServiceConfiguration());
                }
                return _razor;
            }
            set
            {
                _razor = value;
            }
        }
    }
}
