/*
 * Runs a network call off the UI thread and routes its RetCode: success goes to the success
 * callback, and failure goes either to ProcessRetcode's message boxes or to the error callback.
 * Exceptions are logged and shown through the dispatcher. ProcessRetcode picks a dialog by result
 * code and uses the settable ShowBuyVipDialog and ClearUser hooks, falling back to a plain confirm
 * box when the first is unset. The finally callback always runs on the dispatcher once the call
 * ends.
 */
using System;
using System.Net;
using System.Threading;
using System.Windows;
using GalveLor.RetModels;
using LYPUtilsExtends;
using GalveLor;

namespace DbModels.NetWorks
{
    public static class NetWorkHelper
    {
        /// <param name="NetFun">联网操作</param>
        /// <param name="IsNeedMessageBox">是否需要弹出框网络访问完成，联网失败的统一默认操作。 </param>
        public static void NetWrok(Window Win, Func<RetCode> NetFun, Action<RetCode> SuccesCallBack, Action<RetCode> ErrorCallBack, Action<RetCode> FinallyCallBack,
            bool IsNeedMessageBox = true)
        {
            // Each call starts a new plain thread, so NetFun runs off the UI thread; only the
            // exception and finally branches marshal to the dispatcher.
            Thread loadThead = new Thread(() =>
            {
                RetCode retCode = null;
                try
                {
                    retCode = NetFun.Invoke();
                    if (retCode.ResultCode == GalveLor.RetModels.RetCode.成功)
                    {
                        if (SuccesCallBack != null)
                        {
                            // Runs on the worker thread, not the dispatcher, so a callback that
                            // updates controls must marshal itself.
                            SuccesCallBack?.Invoke(retCode);
                        }
                    }
                    else
                    {
                        // With IsNeedMessageBox true, the error callback is not called, and the
                        // failure is reported only through ProcessRetcode.
                        if (IsNeedMessageBox)
                        {
                            ProcessRetcode(retCode);
                        }
                        else
                        {
                            if (ErrorCallBack != null)
                            {
                                ErrorCallBack?.Invoke(retCode);
                            }
                        }
                    }
                    // Returning here still runs the finally block.
                    return;
                }
                catch (Exception ex)
                {
                    #region  窗体
                    LYPUtils.LogHelper.WriteLog(ex.ToString(), LYPUtils.LogHelper.MessageType.ERROR);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (IsNeedMessageBox)
                        {
                            if (ex is WebException)
                            {
                                Win.NiceConfirm("信息提示：无法访问网络，请检查您当前网络状况", "提示", false);
                            }
                            else
                            {
                                Win.NiceConfirm(ex.Message, "提示", false);
                            }
                        }
                    });
                    #endregion
                }
                finally
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (FinallyCallBack != null)
                        {
                            // retCode is still null when NetFun threw, so in that case the
                            // callback receives null.
                            FinallyCallBack?.Invoke(retCode);
                        }
                    });
                }
            });
            loadThead.Start();
        }

        public static Action<Window,string, GalveLor.UserTypes> ShowBuyVipDialog { get; set; }

        public static Action ClearUser { get; set; }

        /// <summary>
        /// 处理返回码
        /// </summary>
        public static void ProcessRetcode(GalveLor.RetModels.RetCode retCode)
        {
            Application.Current.Dispatcher.InvokeIfRequired(() =>
            {
                // 返回码值分别处理
                if ((int)retCode.ResultCode == 32)
                {
                    if (ShowBuyVipDialog != null)
                    {
                        // Data is cast to UserTypes, so a code 32 reply must carry a user type in
                        // Data.
                        ShowBuyVipDialog.Invoke(WindowHelper.GetWindow(), retCode.Message, (UserTypes)retCode.Data);
                    }
                    else
                    {
                        WindowHelper.GetWindow().NiceConfirm(retCode.Message, "提示", false);
                    }
                }
                else if ((int)retCode.ResultCode == 31)
                {
                    // Code 31 first calls UserClient.Exit, which logs out on the server and clears
                    // the session cookies. It then shows the message and runs ClearUser if it is
                    // set.
                    UserClient.Exit();
                    WindowHelper.GetWindow().NiceConfirm("登录失效，请重新登录！", "提示", false);
                    ClearLogin();
                }
                else
                {
                    WindowHelper.GetWindow().NiceConfirm(retCode.Message, "提示", false);
                }
            });
        }

        private static void ClearLogin()
        {
            if (ClearUser != null)
            {
                ClearUser.Invoke();
            }
        }
    }
}
