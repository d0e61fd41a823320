/*
 * Ends one generation run: disposing it clears the map and parameter caches.
 */
using System;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 一次生成的数据上下文，释放时清除读取过的映射和参数缓存，下次生成重新读取
    /// </summary>
    public class TemplateDataContext : IDisposable
    {
        /// <summary>
        /// Clears the map cache first, then the parameter cache.
        /// </summary>
        public void Dispose()
        {
            MapHelper.ClearAllMap();
            GenerateModel._ClearCahce();
        }
    }
}
