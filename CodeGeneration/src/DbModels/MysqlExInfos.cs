using System;
using System.Diagnostics;
using System.Reflection;

namespace DbModels
{
    /// <summary>
    /// 启动时设置的全局信息
    /// </summary>
    public static class MysqlExInfos
    {
        /// <summary>
        /// 读取保存的状态：本地数据库、用户设置、保存的连接
        /// </summary>
        public static void InitConfig()
        {
            Commons.Ver = Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
            Commons.ProcessName = Process.GetCurrentProcess().ProcessName;
            Commons.ExePath = AppContext.BaseDirectory;
            Commons.SaveInfo = new SaveConnInfo();
            Commons.SaveInfo.Init();
        }

        /// <summary>
        /// 设置各部分的回调
        /// </summary>
        public static void InitCallBack()
        {
            GenerateModel.RenderFun = (code, model) => RazorEngine.Engine.Razor.RunCompile(code, nameof(GenerateModel), typeof(GenerateModel), model);
            Param.Dialog = CodeGeneration.Views.GetParam.GetParamWin.ShowParam;
            LYPUtils.LYPGlodalConfig.GetProjectPath = () => LYPrism.UserSetting.Instance.LastOpenDir;
            DbModels.NetWorks.NetWorkHelper.ShowBuyVipDialog = CodeGeneration.Views.User.WaringUserToBuyWin.ShowBuyDialog;
            DbModels.NetWorks.NetWorkHelper.ClearUser = () => LYPrism.VipHelper.User = null;
            LYPrism.VipHelper.UserChanged += () => System.Windows.Application.Current.Dispatcher.Invoke(() => (System.Windows.Application.Current.MainWindow?.DataContext as CodeGeneration.ViewModels.MainWindowViewModel)?.SetUserInfo());
        }
    }
}
