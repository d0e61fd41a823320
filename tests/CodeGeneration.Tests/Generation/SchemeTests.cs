/*
 * Tests that PlCreModel.Save stores a generation scheme as a base64 XML list of DicsModel, read
 * back here with DeXmlSerializerBase64. The first scheme is saved before GetProjectPath is set and
 * is read from GlobalSaveKey. The second, with TabConfigName true and the project path set, is
 * read from SaveKey.
 */
using System.Collections.Generic;
using System.Linq;
using DbModels;
using DbModels.MainWinCls;
using DbModels.PLModel;
using LYPUtils;
using SaveData.Model;
using Xunit;

namespace CodeGeneration.Tests.Generation
{
    /// <summary>
    /// Generation schemes (方案): saved from the batch window (SavePlModelSetWin → DealconfigService → PlCreModel)
    /// and read back into its lists.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class SchemeTests
    {
        [Fact]
        public void ASavedSchemeIsReadBackWithItsTemplatesTablesAndFolders()
        {
            var shop = GenerationFixture.ShopDatabase();
            // One output entry, covering both sample tables, is shared by the two schemes.
            var outFile = new PlOutFileInfo(null, false) { FilePath = "/templates/Models/Entity.cs", OutDir = "/out/Models", Name = "Entity.cs", TablesList = shop.LisTableInfos };

            new PlCreModel { PrecreName = "实体", TabConfigName = false, Description = "d", OutFileInfos = new List<PlOutFileInfo> { outFile } }.Save();
            LYPGlodalConfig.GetProjectPath = () => "/templates";
            new PlCreModel { PrecreName = "项目实体", TabConfigName = true, OutFileInfos = new List<PlOutFileInfo> { outFile } }.Save();

            var global = LYPSerializerTools.DeXmlSerializerBase64<List<DicsModel>>(LYPGlodalConfig.GlobalSaveKey);
            var scheme = global.Single();
            Assert.Equal("实体", scheme.ModelName);
            // The tables are kept as one comma-joined string of database.table names.
            Assert.Equal(new[] { "shop.users", "shop.orders" }, scheme.TableGenCode.Split(','));
            var read = scheme.PlOutFileInfos.Single();
            Assert.Equal("/templates/Models/Entity.cs", read.FilePath);
            Assert.Equal("/out/Models", read.OutDir);
            Assert.Equal("项目实体", LYPSerializerTools.DeXmlSerializerBase64<List<DicsModel>>(LYPGlodalConfig.SaveKey).Single().ModelName);
        }
    }
}
