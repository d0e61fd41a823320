/*
 * Runs one template against one table on the thread pool and hands back the rendered text.
 */
using System.Threading.Tasks;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 在后台用模板为一个表生成代码
    /// </summary>
    public static class GenProcessor
    {
        /// <summary>
        /// 用模板内容为连接下的表生成代码，返回生成的文本
        /// </summary>
        public static Task<object> Gen(string templateContent, AdapterInfo adapterInfo, TableInfo tableInfo)
        {
            // Task.Run keeps rendering off the calling thread; an exception from the engine
            // surfaces when the task is awaited.
            return Task.Run<object>(() =>
            {
                var model = new GenerateModel(tableInfo, adapterInfo);
                // The TemplateInfo is created only for this call, so the model and Config recorded
                // on it are not kept.
                return FastTemplateFactory.Exec(new TemplateInfo { TempateContent = templateContent }, true, null, model);
            });
        }
    }
}
