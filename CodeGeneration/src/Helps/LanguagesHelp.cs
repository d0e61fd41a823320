using System;
using System.Collections.Generic;
using System.Linq;
using DbModels;

namespace CodeGeneration.Helps
{
    /// <summary>
    /// 共享模板可选的语言
    /// </summary>
    public static class LanguagesHelp
    {
        /// <summary>
        /// 语言名称，位置即语言代码
        /// </summary>
        public static List<string> Names { get; } = Enum.GetNames(typeof(Languages)).ToList();
    }
}
