using LYPUtils;

namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// 一次操作的结果：数据和消息
    /// </summary>
    public class ActionResult
    {
        public ActionResult(object data, string message)
        {
            Data = data;
            Message = message;
        }

        /// <summary>
        /// 结果数据
        /// </summary>
        public object Data { get; }

        /// <summary>
        /// 结果消息
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// 显示结果消息和完成提示，返回 T 类型的结果数据（不是时为空）
        /// </summary>
        public T FromTime<T>(string finishMessage) where T : class
        {
            LYPDialog.ShowMsg(Message + "\n" + finishMessage);
            return Data as T;
        }
    }
}
