/*
 * Renders a template's content with the engine delegate stored in GenerateModel.RenderFun. The
 * model is linked to its template before rendering, and when isGenerate is set the model and its
 * Config stay recorded on the template afterwards.
 */
using System;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 用模板生成代码
    /// </summary>
    public static class FastTemplateFactory
    {
        /// <summary>
        /// 用模板内容为模型生成代码；isGenerate 时把模型和模板定义的输出配置记到模板信息上
        /// </summary>
        public static string Exec(TemplateInfo templateInfo, bool isGenerate, IDisposable dataContext, GenerateModel generateModel)
        {
            // Assigned before the engine check, so the model refers to this template even when the
            // check throws.
            generateModel._templateInfo = templateInfo;
            if (GenerateModel.RenderFun == null)
            {
                throw new InvalidOperationException("没有设置模板引擎（GenerateModel.RenderFun）");
            }
            var result = GenerateModel.RenderFun(templateInfo.TempateContent, generateModel);
            // Only a generating run overwrites the template's last model and output settings;
            // previews leave them as they were.
            if (isGenerate)
            {
                templateInfo.GenerateModel = generateModel;
                templateInfo.OutPutMode = generateModel.Config;
            }
            return result;
        }
    }
}
