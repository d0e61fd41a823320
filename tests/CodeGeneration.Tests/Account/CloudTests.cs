/*
 * Runs the cloud side of the program against the local store. Each test logs in a new user and
 * builds a small template folder under its own temporary directory. It then uploads, lists,
 * downloads and deletes that folder, or shares it and reads it back from the history, the store
 * and a download. Every call follows RegisterAndLogin, because the APIs are reached through
 * VipHelper.User, which is null after Dispose. The StoreCollection attribute makes these tests run
 * one after another, so logins and stored data from different tests never overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeGeneration.Helps;
using DbModels;
using DbModels.NetWorks.Models.Yun;
using DbModels.TemplateInfos;
using GalveLor.Api;
using GalveLor.DbCls;
using GalveLor.Entity;
using GalveLor.RetModels;
using LYPrism;
using SaveData.Yun;
using Xunit;

namespace CodeGeneration.Tests.Account
{
    /// <summary>
    /// The cloud jobs through the services the sync, share, store and download windows call (SaveYunHandleUtils,
    /// WebSupport, UserWebApi, DownloadFun), on the service's stand-in in the temporary application-data folder.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class CloudTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test method, so every test gets its own folder
        /// under the shared CloudTests directory.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "CloudTests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Every test here creates the folder through LocalTemplates or Share, so the folder exists
        /// when the recursive Delete runs.
        /// </summary>
        public void Dispose()
        {
            // Logging out and clearing the user means the next test in the collection starts with
            // no session.
            VipHelper.DoUnLogin();
            VipHelper.User = null;
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A template folder Dal with a file and a subfolder.
        /// </summary>
        string LocalTemplates()
        {
            // The tree is dir/templates/Dal with Dal.cshtml and Sub/Item.cshtml; CreateDirectory
            // on Sub also creates templates and Dal.
            var dal = Path.Combine(dir, "templates", "Dal");
            Directory.CreateDirectory(Path.Combine(dal, "Sub"));
            File.WriteAllText(Path.Combine(dal, "Dal.cshtml"), "class @Model.TableName {}");
            File.WriteAllText(Path.Combine(dal, "Sub", "Item.cshtml"), "item");
            return dal;
        }

        [Fact]
        public void SyncUploadsListsDownloadsAndDeletesAFolder()
        {
            AccountTests.RegisterAndLogin("syncer");
            var dal = LocalTemplates();

            // CmdUploadYun: the local folder under the service's root (-1)
            var upload = SaveYunHandleUtils.InitUploadInfo(new FileInfomation { FullPath = dal, Type = LYPUtils.FileType.Directory }).SubUploadSyncTemplateDir("", -1);
            // The parent guid -1 places the folder directly under the service's root.
            Assert.True(upload.IsSuccess());
            // Passes the guids returned by the upload to the local records before the tree is read
            // back below.
            SaveYunHandleUtils.RefreshLocalServiceInfos(upload.Retdata.DicGuids);

            // CmdRefresh: the root holds Dal with its file and subfolder, in step with the local folder
            var root = ((ServiceFileConfs)SaveYunHandleUtils.GetServiceFileConfs().Data).ServicefileinfosEntity.Single();
            var cloudDal = root.ObsChild.Single(n => n.Name == "Dal");
            // The expected order puts the subfolder Sub before the file Dal.cshtml, so index 1
            // below is the file.
            Assert.Equal(new[] { "Sub", "Dal.cshtml" }, cloudDal.ObsChild.Select(n => n.Name));
            Assert.Equal(dal, cloudDal.TemplateDir.Path);
            // The file's status is compared with StatusSame.
            Assert.Equal(SaveYunHandleUtils.StatusSame, cloudDal.ObsChild[1].Status);

            // CmdDownLoadLocalSelect: into another folder, with the relative folders
            var target = Path.Combine(dir, "download");
            // Stays null unless GetDownload calls the callback with the downloaded files.
            Dictionary<string, byte[]> files = null;
            // The URL is the resource endpoint followed by "/" and the folder's guid.
            Assert.True(SaveYunHandleUtils.GetHandle().WebSupport.GetDownload(SaveYunHandleUtils.GetHandle().WebSupport.GetUrl("api/Resource") + "/" + cloudDal.Guid, dic => files = dic).IsSuccess());
            // WriteToDisk rebuilds the relative folders under target, so Item.cshtml lands in
            // target/Sub.
            SaveYunHandleUtils.WriteToDisk(cloudDal, files, target);
            Assert.Equal("item", File.ReadAllText(Path.Combine(target, "Sub", "Item.cshtml")));
            Assert.Equal("class @Model.TableName {}", File.ReadAllText(Path.Combine(target, "Dal.cshtml")));

            // CmdDelete("Yun")
            Assert.True(SaveYunHandleUtils.DeleteYun(cloudDal).IsSuccess());
            // The tree is fetched again after the delete, because the object read earlier still
            // holds Dal.
            root = ((ServiceFileConfs)SaveYunHandleUtils.GetServiceFileConfs().Data).ServicefileinfosEntity.Single();
            Assert.Empty(root.ObsChild);
        }

        /// <summary>
        /// Shares the folder Dal as one project, as SharedYunWin's upload does; the stored entry.
        /// </summary>
        SharesEntity Share(string name)
        {
            // Dal is taken from the tree built for its parent folder, so it arrives as a node with
            // its children.
            var dal = LocalTemplates();
            // Dal checked in the tree of the template folder
            var files = new List<FileInfomation> { FileInfomation.Create(Path.GetDirectoryName(dal)).SubFileInfomations.Single(f => f.Name == "Dal") };
            // Language is the position of "CSharp" in LanguagesHelp.Names, and List.IndexOf gives
            // -1 if that name were missing.
            var serization = new Serization
            {
                BindFiles = TempFilesHelp.GetFileWithContentSerialize(files),
                Language = LanguagesHelp.Names.IndexOf("CSharp"),
                YunSharedModel = new SharedModel { DbSerialize = "Mysql", ZipPath = name + ".zip" }
            };
            // Serliable returns a task, and .Result blocks until the serialized payload is ready.
            var ret = vUserWebApi.GetApi(VipHelper.User).RepositeFileDetail(name + ".zip", "数据层", 1, 0, 2, serization.Serliable().Result);
            Assert.True(ret.IsSuccess());
            return (SharesEntity)ret.DataObject;
        }

        [Fact]
        public void ASharedProjectIsInTheHistoryAndTheStore()
        {
            AccountTests.RegisterAndLogin("sharer2");
            var entry = Share("DalShare");
            var api = vUserWebApi.GetApi(VipHelper.User);

            var his = (SharesEntity[])api.GetAllFileDetail().DataObject;
            // The history stores the name with ".zip" appended, as passed in Share.
            Assert.Equal("DalShare.zip", Assert.Single(his).SHARE_NAME);

            // The store search uses the name without ".zip", together with the language name.
            var store = (RetStoreList)api.GetList("DalShare", 1, 0, "CSharp").DataObject;
            var found = Assert.Single(store.LisSharesEntitys);
            Assert.Equal(entry.ID, found.ID);
            Assert.Equal("1.0.2", found.SHARE_VERSION);
            // JianRon holds the DbSerialize value "Mysql" set in Share.
            Assert.Equal("Mysql", found.JianRon);
        }

        [Fact]
        public void DownloadUnzipsTheProjectIntoTheChosenFolder()
        {
            AccountTests.RegisterAndLogin("downloader");
            var entry = Share("DownShare");
            var target = Path.Combine(dir, "chosen");

            // DownloadByStroeWin's CmdDownload into the folder chosen in SelectDownloadPathWin
            var ret = DownloadFun.downloadImplementFun(new[] { entry }, target, true, true, true, true, true, true, true, enDbType.Shares);

            Assert.True(ret.IsSuccess());
            // The returned entry's download count is 1 after this single download.
            Assert.Equal(1, Assert.Single((SharesEntity[])ret.ReturnObject).DOWNLOADS);
            // The project unzips under the chosen folder with its Dal/Sub structure kept.
            Assert.Equal("item", File.ReadAllText(Path.Combine(target, "Dal", "Sub", "Item.cshtml")));
            // The download is also recorded locally, and the record can be found by the shared
            // entry's Id.
            Assert.Contains(SharesDownloads.Load(), x => x.Id == entry.Id);
        }
    }
}
