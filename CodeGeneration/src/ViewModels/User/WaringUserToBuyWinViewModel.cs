/*
 * Backs a dialog that offers to log in, register or buy, and tells the caller which of the three
 * was chosen. All three buttons start collapsed and NeedUserTypes starts as Normal, so the opener
 * sets the visibilities, TxContent and User it needs before showing the window. Each command
 * stores itself in PressedCmd and closes the window with an OK result. The caller then compares
 * PressedCmd with CmdLogin, CmdRegistor or CmdToBuy, and PressedCmd stays null when the window is
 * closed by other means.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Windows;


namespace CodeGeneration.ViewModels.User
{
    /// <summary>
    /// 【登录或者购买窗体视图模型】
    /// </summary>
    class WaringUserToBuyWinViewModel : WindowBindBase
    {
        /// <summary>
        /// All three buttons are hidden by default; the opener has to make the relevant ones
        /// visible.
        /// </summary>
        public WaringUserToBuyWinViewModel()
        {
            LoginVisibility = Visibility.Collapsed;
            RegistorVisibility = Visibility.Collapsed;
            TobuyVisibility = Visibility.Collapsed;

            NeedUserTypes = GalveLor.UserTypes.Normal;
        }

        string _TxContent;
        /// <summary>
        /// 文本内容
        /// </summary>
        public string TxContent
        {
            get { return _TxContent; }
            set { SetProperty(ref _TxContent, value); }
        }

        GalveLor.UserTypes needTypes;
        /// <summary>
        /// 需要类型
        /// </summary>
        public GalveLor.UserTypes NeedUserTypes
        {
            get { return needTypes; }
            set { SetProperty(ref needTypes, value); }
        }

        Visibility loginVisibility;
        /// <summary>
        /// 登录可见性
        /// </summary>
        public Visibility LoginVisibility
        {
            get { return loginVisibility; }
            set { SetProperty(ref loginVisibility, value); }
        }

        Visibility registorVisibility;
        /// <summary>
        /// 注册可见性
        /// </summary>
        public Visibility RegistorVisibility
        {
            get { return registorVisibility; }
            set { SetProperty(ref registorVisibility, value); }
        }

        Visibility tobuyVisibility;
        /// <summary>
        /// 购买可见性
        /// </summary>
        public Visibility TobuyVisibility
        {
            get { return tobuyVisibility; }
            set { SetProperty(ref tobuyVisibility, value); }
        }

        GalveLor.UserModel _user;
        public GalveLor.UserModel User
        {
            get { return _user; }
            set { SetProperty(ref _user, value); }
        }

        /// <summary>
        /// 按下的按钮的命令，窗体关闭后调用者据此处理
        /// </summary>
        public DelegateCommand PressedCmd { get; private set; }

        DelegateCommand _CmdLogin;
        /// <summary>
        /// 【登录】
        /// </summary>
        public DelegateCommand CmdLogin
        {
            get
            {
                // Created once and cached, so every get returns the same instance, which keeps a
                // reference comparison against PressedCmd valid.
                return _CmdLogin ?? (_CmdLogin = new DelegateCommand(ExecuteCmdLogin));
            }
        }

        void ExecuteCmdLogin()
        {
            // Set before CloseWinByOk so that the value is in place when the caller reads it after
            // the window closes.
            PressedCmd = CmdLogin;
            CloseWinByOk();
        }

        DelegateCommand _CmdRegistor;
        /// <summary>
        /// 【注册】
        /// </summary>
        public DelegateCommand CmdRegistor
        {
            get
            {
                return _CmdRegistor ?? (_CmdRegistor = new DelegateCommand(ExecuteCmdRegistor));
            }
        }

        void ExecuteCmdRegistor()
        {
            // Same pattern as login: record the pressed command, then close with OK.
            PressedCmd = CmdRegistor;
            CloseWinByOk();
        }

        DelegateCommand _CmdToBuy;
        /// <summary>
        /// 【去购买】
        /// </summary>
        public DelegateCommand CmdToBuy
        {
            get
            {
                return _CmdToBuy ?? (_CmdToBuy = new DelegateCommand(ExecuteCmdToBuy));
            }
        }

        void ExecuteCmdToBuy()
        {
            // Same pattern again, so the three outcomes differ only in the instance stored in
            // PressedCmd.
            PressedCmd = CmdToBuy;
            CloseWinByOk();
        }
    }
}
