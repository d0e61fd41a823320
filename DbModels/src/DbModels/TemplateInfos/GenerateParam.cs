/*
 * Turns a template's output settings and its rendered text into the two parameters that save a
 * result.
 */
using System.Collections.Generic;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 生成结果的输出参数
    /// </summary>
    public static class GenerateParam
    {
        /// <summary>
        /// 由模板定义的输出配置和生成结果得到输出参数：输出文件（名称和后缀）和输出内容
        /// </summary>
        public static List<ParamBase> GenerateParamFactory(Config outPutMode, string result)
        {
            // A null configuration is replaced by a default Config, so the list is still built.
            var config = outPutMode ?? new Config();
            // For example, OutFileName "User" with OutFileSuffix ".cs" gives the value "User.cs"
            // and the filter "*.cs".
            return new List<ParamBase>
            {
                new SaveFileParam { ParamTitle = "输出文件", Value = config.OutFileName + config.OutFileSuffix, Filter = "*" + config.OutFileSuffix },
                new StringParam { ParamTitle = "输出内容", Value = result }
            };
        }
    }
}
