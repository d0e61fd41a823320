/*
 * Backs the registration window: each view load gives it a fresh user model, and the confirm
 * command checks the model's fields before sending a registration request through the base class's
 * busy wrapper. A password mismatch stops early with a message. A failed result is thrown so the
 * error callback shows its text, and success shows the message and then closes the window.
 */
using System.Windows;
using Prism.Commands;
using GalveLor.RetModels;
using CodeGeneration.Commons;
using LYPUtils;
using LYPUtilsExtends;                 // add extends ++

namespace CodeGeneration.ViewModels.User
{
    class RegistorWinViewModel : UserViewModelBase
    {
        public RegistorWinViewModel()
        {
            CmdConfirm = new DelegateCommand(ExecuteCmdConfirm);
        }

        protected override void OnViewLoaded()
        {
            // Model stays null until this runs, and each load discards earlier input; the confirm
            // command reads its fields directly.
            this.Model = new GalveLor.UserModel();
        }

        #region Properties

        public GalveLor.UserModel Model { get; set; }

        public DelegateCommand CmdConfirm { get; }
        #endregion

        #region Commands

        /// <summary>
        /// The fields, including the repeated password and the captcha code, must be set, and the
        /// repeated password must match, before registration is sent.
        /// </summary>
        private void ExecuteCmdConfirm()
        {
            if (CheckControl())
            {
                // All five values must pass the initialisation test; otherwise the input-check
                // message is shown.
                if (CommonMetods.TestObjAllIsInited(Model.Email, Model.Name, Model.Pwd, Model.RepeatPwd, Model.CodeXYZ))
                {
                    // A mismatch returns before the busy state is set, so no request is made.
                    if (Model.Pwd != Model.RepeatPwd)
                    {
                        MessageBox.Show("两次输入的密码不一致");
                        return;
                    }
                    // Kept outside the lambda so the callbacks can read the result; a throw from
                    // the call itself leaves it null and the exception message is shown.
                    RetCode codeRet = null;
                    ProductShowBusyMessage(() =>
                                  {

                                      // RepeatPwd is only compared locally; EmailPwd and CodeXYZ
                                      // go to the service along with email, name and password.
                                      codeRet = CommonServices.UserRegisterHelpter.RegistorEmail(Model.Email, Model.Name, Model.Pwd, Model.EmailPwd, Model.CodeXYZ);
                                      if (!codeRet.IsSuccess())
                                      {
                                          throw new System.InvalidOperationException(codeRet.msg);
                                      }

                                  }, GlobalResourceDict.NetworkLoadingInfo,
                                  succcallback: (object ret) => { MessageBox.Show(codeRet.msg); base.CloseWindow(); },
                                  errcallback: (object err) => { MessageBox.Show(codeRet?.msg ?? (err as System.Exception)?.Message); }
                                  );
                }
                else
                {
                    MessageBox.Show(GlobalResourceDict.CheckInputLegal);
                }


            }
            else { MessageBox.Show(GlobalResourceDict.CheckInputLegal); }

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
