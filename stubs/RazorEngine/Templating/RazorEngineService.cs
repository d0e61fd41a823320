// Stand-in for RazorEngine's RazorEngineService (RazorEngine.Templating); not the real library.
using System;
using RazorEngine.Configuration;

namespace RazorEngine.Templating
{
    /// <summary>
    /// Makes template services.
    /// </summary>
    public static class RazorEngineService
    {
        /// <summary>
        /// Makes a service that compiles with the given configuration.
        /// </summary>
        public static IRazorEngineService Create(ITemplateServiceConfiguration config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }
            return new RazorLightEngineService(config);
        }
    }
}
