using System;
using LYPUtils;
using DbModels.NetWorks;
using GalveLor;
using GalveLor.RetModels;
using LYPrism;
using Xunit;

namespace CodeGeneration.Tests.Account
{
    /// <summary>
    /// The account jobs through the services the log-in, register, find-password and display-name windows call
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
            // the session cookie goes with the next call
            Assert.True(YunSyncClient.GetServieTemplateList().IsSuccess());

            // CmdUnLogin: the session ends on the service, the cookie keeps only the MAC address, the user is cleared
            VipHelper.DoUnLogin();
            VipHelper.User = null;
            Assert.Equal("MacAddress=" + MacAddressUtils.GetMacAddress(), HeaderHelper.GetCookieStr());
            Assert.Equal(31, YunSyncClient.GetServieTemplateList().ResultCode);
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
    }
}
