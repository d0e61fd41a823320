/*
 * Lets callers chain handlers on a service result. Each method runs its action only when the
 * result falls in its case, and returns the same RetCode for the next call. HandleRetFailed runs
 * only when the result is neither a success nor a no-access case.
 */
using System;
using GalveLor.RetModels;

namespace LYPUtils
{
    /// <summary>
    /// 按服务的返回码分别处理
    /// </summary>
    public static class RetCodeExtends
    {
        /// <summary>
        /// 成功时
        /// </summary>
        public static RetCode HandleRetOk(this RetCode retCode, Action<RetCode> action)
        {
            if (retCode.IsSuccess())
                action(retCode);
            return retCode;
        }

        /// <summary>
        /// 没有权限时：未登录、登录失效（31）或需要更高的用户级别（32）
        /// </summary>
        public static RetCode HandleRetNoAccess(this RetCode retCode, Action<RetCode> action)
        {
            if (IsNoAccess(retCode))
                action(retCode);
            return retCode;
        }

        /// <summary>
        /// 其它失败时
        /// </summary>
        public static RetCode HandleRetFailed(this RetCode retCode, Action<RetCode> action)
        {
            if (!retCode.IsSuccess() && !IsNoAccess(retCode))
                action(retCode);
            return retCode;
        }

        static bool IsNoAccess(RetCode retCode)
        {
            // No access means ResultCode 31 or 32, or a Code equal to that of RetCodes.NotLogin.
            return retCode.ResultCode == 31 || retCode.ResultCode == 32 || retCode.Code == RetCodes.NotLogin.Code;
        }
    }
}
