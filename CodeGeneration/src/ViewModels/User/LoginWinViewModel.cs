/*
 * Drives the login window: the constructor wires the login command and restores a remembered login
 * name, and loading the view can fire that command at once. The command checks that name and
 * password have values, then runs the login call through the base class's busy wrapper. A failed
 * result is raised as an exception so the error path shows the returned message, while success
 * closes the window first and then shows the message.
 */
using System.Windows;
using Prism.Commands;
using GalveLor.RetModels;
using CodeGeneration.Commons;
using LYPUtils;
using LYPUtilsExtends;                // add extends ++
using Notifications.Wpf;

namespace CodeGeneration.ViewModels.User
{
    /// <summary>
    /// 登陆模块视图模型
    /// </summary>
    class LoginWinViewModel : UserViewModelBase
    {
        public LoginWinViewModel()
        {
            CmdLogin = new DelegateCommand(ExecuteCmdLogin);
            // Runs in the constructor, so a remembered name is already in place before the view
            // loads.
            RestoreLoginName();
        }

        protected override void OnViewLoaded()
        {
            // When IsAutoLogin is true at load, the login runs without a click, using whatever
            // name and password are set by then.
            if (IsAutoLogin)                                                                // try auto login
            {
                CmdLogin?.Execute();                                                        // login function manually                                                     
            }
        }
        private void RestoreLoginName()
        {
            bool isRem = CommonServices.UserRegisterHelpter.GetRemLoginState();             // if remLoginState is saved in the settings..
            if (isRem)
            {
                string value = CommonServices.UserRegisterHelpter.GetLoginEmailName();
                // An empty stored value leaves LoginNameOrEmail as it was.
                if (!string.IsNullOrEmpty(value))
                {
                    LoginNameOrEmail = value;
                }
            }
        }



            #region Properties

        /// <summary>
        /// (待审核)用户名或邮箱
        /// 登陆页面会持久化保存在setting中
        /// </summary>
        public string LoginNameOrEmail { get; set; }

        /// <summary>
        /// (待审核)密码
        /// </summary>
        public string Pwd { get; set; }

        /// <summary>
        /// 上次是否自动登录，以供下次重启是否自动登陆
        /// </summary>
        public bool IsAutoLogin { get; set; }


        public DelegateCommand CmdLogin { get; }

        #endregion

        #region Commands

        private void ExecuteCmdLogin()
        {
            if (CheckControl())
            {
                string name = LoginNameOrEmail;
                // If the value test on name and password fails, nothing is sent and the
                // input-check message is shown instead.
                bool hasErr = !CommonMetods.TestStringArrHasValue(new string[] { name, Pwd });
                if (!hasErr)
                {
                    // Declared outside the lambda so both callbacks can read the result; if Login
                    // itself throws, it stays null and the error callback falls back to the
                    // exception's message.
                    RetCode loginret = null;
                    ProductShowBusyMessage(() =>
                    {
                        // XYM goes along as the captcha code, and IsAutoLogin is passed to the
                        // helper with the credentials.
                        loginret = CommonServices.UserRegisterHelpter.Login(name, Pwd, XYM, IsAutoLogin);
                        if (!loginret.IsSuccess())
                        {
                            throw new System.InvalidOperationException(loginret.msg);
                        }

                    }, GlobalResourceDict.NetworkLoadingInfo,
                    succcallback: (object ret)=> { base.CloseWindow(); MessageBox.Show(loginret.msg); },
                    errcallback: (object err)=> { MessageBox.Show(loginret?.msg ?? (err as System.Exception)?.Message); }
                    );

                }
                else
                {
                    MessageBox.Show(GlobalResourceDict.CheckInputLegal);
                }
            }          

        }


        #endregion

        #region Commons
        private bool CheckControl()
        {
            return true;
        }
        #endregion
    }
}
