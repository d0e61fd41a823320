/*
 * Exception that adds nothing beyond its message.
 */
using System;

namespace DbModels.Applications
{
    /// <summary>
    /// 提示给用户的工具错误
    /// </summary>
    public class ExceptionForTool : Exception
    {
        public ExceptionForTool(string message) : base(message)
        {
        }
    }
}
