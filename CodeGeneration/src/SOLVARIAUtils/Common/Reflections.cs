using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SOLVARIAUtils.Common
{
    /// <summary>
    /// 反射
    /// </summary>
    public static class Reflections
    {
        /// <summary>
        /// 当前已加载的程序集（不含动态生成的）
        /// </summary>
        public static IEnumerable<Assembly> GetCurrentAssemblys()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location));
        }
    }
}
