using CodeGeneration.Properties;
using LYPUtils;
using LYPUtilsExtends.RetModelExtends;
using Prism.Commands;
using Prism.Mvvm;
using PropertyChanged;
using System;
using GalveLor.RetModels;

namespace CodeGeneration.ViewModels.Yun
{
    /// <summary>
    /// Dialog that sends a template request built from the telephone and description fields.
    /// </summary>
    class AskMeMakeTemplateWinViewModel : BindBusyWinViewModel
    {
         public string Telephone { get; set; }
         public string Decription { get; set; }
        public DelegateCommand CmdConfirm
        {
            get
            {
                return new DelegateCommand(this.ExecuteCmdConfirm, this.CanExecuteCmdConfirm);
            }
        }
        private bool CanExecuteCmdConfirm()
        {
            return true;
        }
        /// <summary>
        /// The request is saved off the UI thread; the window closes when it is saved.
        /// </summary>
        private void ExecuteCmdConfirm()
        {
            this.SetBusy(true);
            try
            {
                Action a = () =>
                {
                    var ret1 = this.AskTemplateFun();
                    this.dispatcherInUiThread(new Action<RetCode>((retcode) =>
                    {
                        if (retcode.ReturnCode == 0)
                        {
                            this.SetBusy(false);
                            this.Close();
                            return;
                        }
                        else
                        {
                            this.SetBusy(false);
                            this.ShowErrorNotification("失败," + ret1.Message);
                            return;
                        }
                    }), ret1);
                };
                LYPUtils.LYPUIUtils.StartAsyncs(a, (e) =>
                {
                    this.dispatcherInUiThread(new Action<Exception>(ex =>
                    {
                        if (ex != null)
                        {
                            this.ShowErrorNotification(ex);
                        }
                    }), e);
                }, null);
            }
            catch (Exception ex) { this.ShowErrorNotification(ex, "失败"); }
        }
        /// <summary>
        /// 请人制作模板：服务没有接收请求的调用，请求保存在本地数据库（AskMeMakeTemplate），带上当前用户
        /// </summary>
        private RetCode AskTemplateFun()
        {
            if (string.IsNullOrWhiteSpace(Decription))
            {
                return RetCodes.Error("请填写需要的模板");
            }
            var bll = new SaveData.BLL.DicsBLL();
            var saved = bll.GetModel("AskMeMakeTemplate");
            var asks = saved == null ? new Newtonsoft.Json.Linq.JArray() : Newtonsoft.Json.Linq.JArray.Parse(saved.SaveContent);
            asks.Add(Newtonsoft.Json.Linq.JObject.FromObject(new { Telephone, Decription, User = LYPrism.VipHelper.User?.LoginName, Time = DateTime.Now }));
            bll.dal.UpdateOrAddBySaveName(new SaveData.Model.DicsModel { SaveName = "AskMeMakeTemplate", SaveContent = asks.ToString() });
            return RetCodes.Success("已记录你的模板请求");
        }
    }
}
