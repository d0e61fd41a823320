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
        /// Creates a new four-character code and its image together, so XYM and YZMImg always
        /// describe the same captcha.
        /// </summary>
        internal void InitXYMImg()
        {
            Action t = () =>
            {
                XYM = LYPUtils.LYPValidateCodeHelper.RndXYZ(4);
                YZMImg = LYPUtils.LYPValidateCodeHelper.GetValidateCnCode(XYM).ToBitmapImage(ImageFormat.Bmp);
            };

            // The result and error callbacks are empty, so a failed image build leaves the
            // previous captcha in place.
            t.GoTaskInvokeInBeginInvoke(((object ret) => { }), ((object err) => { }));
        }
        #endregion 
    }
}
