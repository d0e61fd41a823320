/*
 * Mutable string holder for an area, route, action, parameters and a URL; nothing here checks or
 * combines them.
 */
using System;

namespace ElsaVia
{
    public class RedirectInfo
    {
        public string Area { get; set; }
        public string Route { get; set; }
        public string Action { get; set; }
        public string Parameters { get; set; }
        public string Url { get; set; }
    }
}
