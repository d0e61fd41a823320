/*
 * Tests the saved connections and the dock layout in the local store, through SaveConnInfo and
 * UtilHelp.DbContext. Each check reads back through a new DbContext or a new SaveConnInfo, so it
 * sees what was written to the store.
 */
using System.IO;
using System.Linq;
using DbModels;
using DbModels.Util;
using SaveData.Model;
using Xunit;

namespace CodeGeneration.Tests.Main
{
    /// <summary>
    /// Saved connections and the window layout in the local store.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class ConnectionStoreTests
    {
        [Fact]
        public void DeletedConnectionTakesItsDictionaryRows()
        {
            var context = UtilHelp.DbContext;
            var row = new ConnsModel { BaseData = nameof(AdapterInfo) };
            context.ConnModels.Add(row);
            // The first SaveChanges gives the connection row its Id, which the dictionary rows
            // then use as their ConnsUid.
            context.SaveChanges();
            context.DicsModels.Add(new DicsModel { ConnsUid = row.Id.ToString(), SaveName = "kept with the connection" });
            context.DicsModels.Add(new DicsModel { ConnsUid = "another", SaveName = "other" });
            context.SaveChanges();

            // The AdapterInfo needs only the Id. The delete removes the connection and every
            // dictionary row whose ConnsUid is that Id, and leaves the row for "another".
            SaveConnInfo.DeleteConn(new AdapterInfo(null) { Id = row.Id });

            var reloaded = new DbContext();
            Assert.DoesNotContain(reloaded.ConnModels, x => x.Id == row.Id);
            Assert.DoesNotContain(reloaded.DicsModels, x => x.ConnsUid == row.Id.ToString());
            Assert.Contains(reloaded.DicsModels, x => x.ConnsUid == "another");
        }

        [Fact]
        public void ImportOfAFileThatIsNotOneAddsNothing()
        {
            var saveInfo = new SaveConnInfo();
            saveInfo.Init();
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "not a connection file");
            // The text is not JSON, so the import throws a JSON.NET exception and ObsCons stays
            // empty.
            Assert.ThrowsAny<Newtonsoft.Json.JsonException>(() => saveInfo.ImportByFile(file));
            Assert.Empty(saveInfo.ObsCons);
            File.Delete(file);
        }

        [Fact]
        public void LayoutSavedOnCloseComesBackAtStart()
        {
            // The layout is saved together with ProcessName and Ver, and RestoreDockManager gives
            // it back only while those still match.
            Commons.ProcessName = "CodeGeneration";
            Commons.Ver = "2.0";
            var saveInfo = new SaveConnInfo();
            saveInfo.Init();
            saveInfo.SaveDockManagerToDb("<LayoutRoot />");

            var loaded = new SaveConnInfo();
            loaded.Init();
            Assert.Equal("<LayoutRoot />", loaded.RestoreDockManager());

            // A layout saved by another version is not applied.
            Commons.Ver = "2.1";
            Assert.Null(loaded.RestoreDockManager());
        }
    }
}
