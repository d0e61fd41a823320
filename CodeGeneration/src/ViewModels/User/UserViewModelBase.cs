using System;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using System.Windows;
using LYPUtils;
using LYPUtilsExtends;            // add extends ++
using CodeGeneration.Commons;

namespace CodeGeneration.ViewModels.User
{
    /// <summary>
    ///     显示验证码的ViewModel基类，除登录、注册等用一个
    /// </summary>
    class UserViewModelBase: BindBusyWinViewModel
    {
        #region Properties

        /// <summary>
        /// 系统验证码
        /// </summary>
        public string XYM { get; set; }

        /// <summary>
        /// 系统验证码图片
        /// </summary>
        public BitmapImage YZMImg { get; set; }

        #endregion


        #region Private Methods
        /// <summary>
        /// Fetches the service's captcha image; XYM is cleared for the code the user types.
        /// </summary>
        internal void InitXYMImg()
        {
            Action t = () =>
            {
                XYM = null;
                YZMImg = DbModels.NetWorks.ValidClient.GetValidImg(DbModels.StaticURI.UriValidImg).ToBitmapImage();
            };

            // The result and error callbacks are empty, so a failed image build leaves the
            // previous captcha in place.
            t.GoTaskInvokeInBeginInvoke(((object ret) => { }), ((object err) => { }));
        }

        /// <summary>
        /// 忙碌时的提示
        /// </summary>
        public string BusyMessage { get; set; }

        /// <summary>
        /// 显示忙碌提示并在后台执行work；work没有异常时在界面线程执行succcallback，否则执行errcallback（参数为异常）
        /// </summary>
        internal void ProductShowBusyMessage(Action work, string busyMessage, Action<object> succcallback, Action<object> errcallback)
        {
            BusyMessage = busyMessage;
            SetBusy(true);
            work.GoTaskInvokeInBeginInvoke(ret => { SetBusy(false); succcallback(ret); }, err => { SetBusy(false); errcallback(err); });
        }

        /// <summary>
        /// 确定并关闭窗体
        /// </summary>
        internal void CloseWindow()
        {
            CloseWinByOk();
        }
        #endregion 
    }
}
