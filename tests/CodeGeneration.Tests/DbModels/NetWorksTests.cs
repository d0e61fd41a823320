using System.Collections;
using System.Collections.Generic;
using DbModels;
using DbModels.MainWinCls.Models;
using DbModels.NetWorks;
using DbModels.NetWorks.Clients;
using DbModels.NetWorks.Models.Yun;
using GalveLor.Entity;
using GalveLor.RetModels;
using LYPUtils;
using Xunit;

namespace CodeGeneration.Tests.DbModels
{
    /// <summary>
    /// The online service's clients, on the service's stand-in in the temporary application-data folder.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class NetWorksTests
    {
        static void RegisterAndLogin(string name)
        {
            var form = new Hashtable { ["Email"] = name + "@example.org", ["Name"] = name, ["Pwd"] = "secret" };
            Assert.Equal(RetCode.成功, UserClient.Registor(StaticURI.UriRegistor, form).ResultCode);
            Assert.Equal(RetCode.成功, UserClient.Login(name, "secret", "").ResultCode);
        }

        [Fact]
        public void SessionCookieIsKeptAfterLoginAndClearedOnExit()
        {
            RegisterAndLogin("cookie");
            Assert.Matches("^MacAddress=[^;]*;YunSession=\\w+$", HeaderHelper.GetCookieStr());
            Assert.Equal(RetCode.成功, UserClient.ModifyLoginName("cookie2").ResultCode);

            UserClient.Exit();
            Assert.Equal("MacAddress=" + MacAddressUtils.GetMacAddress(), HeaderHelper.GetCookieStr());
            Assert.Equal(31, UserClient.ModifyLoginName("cookie3").ResultCode);
        }

        [Fact]
        public void DownloadClientHandsBackTheUnzippedFiles()
        {
            RegisterAndLogin("sharer");
            var zip = new byte[] { 1, 2, 3 };
            var shared = YunSharedClient.Upload(new List<SharedModel> { new SharedModel { FilePath = "Dal", FileName = "dal.zip", Uid = "1" } },
                new List<ZipFile> { new ZipFile { Uid = "1", FileBytes = zip } }, "Dal", "", false, "CSharp", null, 1, 0, 0, "Mysql");

            var ret = DownloadClient.GetList(((SharesEntity)shared.Data).Guid);
            UserClient.Exit();

            var file = Assert.Single((List<TempTpl_Info_Entity>)ret.Data);
            Assert.Equal("Dal", file.FilePath);
            Assert.Equal("dal.zip", file.FileName);
            Assert.Equal(zip, file.FileBytes);
        }
    }
}
