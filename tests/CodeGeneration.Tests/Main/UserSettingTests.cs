using System.Collections.Generic;
using LYPrism;
using Newtonsoft.Json;
using SaveData.BLL;
using Xunit;

namespace CodeGeneration.Tests.Main
{
    /// <summary>
    /// The template folders, their history and the output folder are kept in the local store.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class UserSettingTests
    {
        [Fact]
        public void FoldersAndHistoryAreSavedAndReadBack()
        {
            var setting = UserSetting.Instance;
            setting.LastOpenDir = "/templates/b";
            setting.LastOpenDirHis = new List<string> { "/templates/a", "/templates/b" };
            setting.OutPutDir = "/out";
            setting.Save();

            var saved = JsonConvert.DeserializeObject<UserSetting>(new DicsBLL().GetModel("UserSetting").SaveContent);
            Assert.Equal("/templates/b", saved.LastOpenDir);
            Assert.Equal(new[] { "/templates/a", "/templates/b" }, saved.LastOpenDirHis);
            Assert.Equal("/out", saved.OutPutDir);
        }
    }
}
