using System;
using LYPUtils;
using DbModels.NetWorks;
using GalveLor;
using GalveLor.MainServices;
using GalveLor.RetModels;
using LYPrism;
using LYPUtils;
using SaveData.Yun;
using Xunit;

namespace CodeGeneration.Tests.Account
{
    /// <summary>
    /// The account jobs through the services the log-in, register, display-name and buy windows call
    /// (UserRegisterHelpter, VipHelper, UserClient), on the service's stand-in in the temporary application-data folder.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class AccountTests : IDisposable
    {
        public void Dispose()
        {
            VipHelper.DoUnLogin();
            VipHelper.User = null;
        }

        /// <summary>
        /// Registers name with the password "secret" and logs in, as RegistorWin and LoginWin do.
        /// </summary>
        internal static UserModel RegisterAndLogin(string name)
        {
            Assert.True(CommonServices.UserRegisterHelpter.RegistorEmail(name + "@example.org", name, "secret", null, "").IsSuccess());
            Assert.True(CommonServices.UserRegisterHelpter.Login(name, "secret", "", false).IsSuccess());
            return VipHelper.User;
        }

        [Fact]
        public void LoginMakesTheCurrentUserAndLogoutEndsTheSession()
        {
            Assert.True(CommonServices.UserRegisterHelpter.RegistorEmail("alice@example.org", "alice", "secret", null, "").IsSuccess());

            var wrong = CommonServices.UserRegisterHelpter.Login("alice", "wrong", "", true);
            Assert.False(wrong.IsSuccess());
            Assert.Equal(RetCodes.PwdError.Info, wrong.msg);
            Assert.Null(VipHelper.User);

            Assert.True(CommonServices.UserRegisterHelpter.Login("alice@example.org", "secret", "", true).IsSuccess());
            Assert.Equal("alice", VipHelper.User.ShowName);
            Assert.Equal(UserTypes.Normal, VipHelper.UserType);
            Assert.True(CommonServices.UserRegisterHelpter.GetRemLoginState());
            Assert.Equal("alice@example.org", CommonServices.UserRegisterHelpter.GetLoginEmailName());

            // CmdUnLogin: the session ends on the service, the user is cleared
            VipHelper.DoUnLogin();
            VipHelper.User = null;
            Assert.Equal(31, YunSyncClient.GetServieTemplateList().ResultCode);
        }

        [Fact]
        public void RegisterRefusesATakenName()
        {
            Assert.True(CommonServices.UserRegisterHelpter.RegistorEmail("bob@example.org", "bob", "secret", null, "").IsSuccess());

            var again = CommonServices.UserRegisterHelpter.RegistorEmail("bob2@example.org", "bob", "other", null, "");
            Assert.False(again.IsSuccess());
            Assert.Equal(RetCodes.EmailHasRegistor.Info, again.msg);
            Assert.False(CommonServices.UserRegisterHelpter.Login("bob", "other", "", false).IsSuccess());
        }

        [Fact]
        public void FindPasswordSendsTheResetToTheAccountsMail()
        {
            Assert.True(CommonServices.UserRegisterHelpter.RegistorEmail("carol@example.org", "carol", "secret", null, "").IsSuccess());

            var ret = UserClient.FindPwd("carol", "");
            Assert.True(ret.IsSuccess());
            Assert.Equal("carol@example.org", (string)ret.Retdata.Email);
            Assert.False(CommonServices.UserRegisterHelpter.Login("carol", "secret", "", false).IsSuccess());
        }

        [Fact]
        public void DisplayNameChangesThroughTheService()
        {
            var user = RegisterAndLogin("dave");

            // ModifyShowNameWinViewModel.CmdHandle
            var ret = UserClient.ModifyLoginName("davey");
            Assert.True(ret.IsSuccess());
            Assert.True(ret.Retdata > 0);
            user.ShowName = "davey";

            VipHelper.DoUnLogin();
            Assert.True(CommonServices.UserRegisterHelpter.Login("davey", "secret", "", false).IsSuccess());
            Assert.Equal("davey", VipHelper.User.ShowName);
        }

        [Fact]
        public void AFreeUserStaysFreeAndBuyingAnswersUnpaid()
        {
            RegisterAndLogin("erin");

            var buy = VipHelper.ToBuy(UserTypes.Vip);
            Assert.False(buy.IsSuccess());
            Assert.Equal(UserTypes.Normal, VipHelper.UserType);
        }

        [Fact]
        public void NobodyLoggedInGetsTheLoginPath()
        {
            VipHelper.User = null;
            Assert.Equal(UserTypes.NotLogin, GalveLorUtils.GetLastUserInfo().UserType);

            // YunSyncWin's list: a call without a session answers 31, the no-access branch
            var noAccess = false;
            SaveYunHandleUtils.GetServiceFileConfs().HandleRetNoAccess(ret => noAccess = true).HandleRetOk(ret => Assert.Fail("listed without a session"));
            Assert.True(noAccess);
        }

        [Fact]
        public void TheLicenceCheckRefusesTheUpdate()
        {
            var passed = false;
            UserService.GetSingleTon(null).IsPassDateLine(out RetCode retcode, le => passed = true);
            Assert.False(passed);
            Assert.False(retcode.IsSuccess());
        }
    }
}
