/*
 * Exception that adds nothing beyond its message.
 */
using System;

namespace Yj
{
    /// <summary>
    /// 业务上的错误（信息显示给用户）
    /// </summary>
    public class BusinessException : Exception
    {
        public BusinessException(string message) : base(message)
        {
        }
    }
}
