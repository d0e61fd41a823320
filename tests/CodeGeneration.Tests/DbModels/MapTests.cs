/*
 * Tests map files. ReadMap parses a JSON map file, Save writes one to disk, and
 * GenerateModel.UseFieldMap applies a map to every field of the model. A bare map name is looked
 * up in the Maps folder under the template's TempPath. Each test writes its maps into a fresh
 * temporary folder, so no test depends on files from another.
 */
using System.IO;
using DbModels;
using DbModels.TemplateInfos;
using Xunit;

namespace CodeGeneration.Tests.DbModels
{
    /// <summary>
    /// Type and field-name maps read from JSON files.
    /// </summary>
    public class MapTests
    {
        [Fact]
        public void MapFileIsReadAndSaved()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string path = Path.Combine(dir, "a.map");
            // The two items share the key "int", and both are kept: after one more item is added,
            // the count comes to three.
            File.WriteAllText(path, "{\"MapItems\":[{\"Key\":\"int\",\"Value\":\"Int32\"},{\"Key\":\"int\",\"Value\":\"later\"}],\"Description\":\"types\"}");

            Map map = MapHelper.ReadMap(path);
            Assert.Equal("types", map.Description);
            // A path with no file behind it gives null, not an exception.
            Assert.Null(MapHelper.ReadMap(Path.Combine(dir, "missing.map")));

            // Save writes the file as well as the cache.
            map.MapItems.Add(new MapItem { Key = "bit", Value = "bool" });
            var fileInfomation = new FileInfomation { FilePath = dir, FileName = "b.map" };
            MapHelper.Save(fileInfomation, map);
            // Clearing the cache makes the next read come from b.map on disk. The count of 3 (the
            // two read items plus "bit") then shows that Save really wrote the file.
            MapHelper.ClearAllMap();
            Assert.Equal(3, MapHelper.ReadMap(fileInfomation).MapItems.Count);
        }

        [Fact]
        public void UseFieldMapGivesEveryFieldTheMap()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(dir, "Maps"));
            File.WriteAllText(Path.Combine(dir, "Maps", "names.map"), "{\"MapItems\":[{\"Key\":\"user_id\",\"Value\":\"UserId\"}]}");
            var mapped = new FieldInfo { ColName = "USER_ID" };
            var other = new FieldInfo { ColName = "remark" };
            var model = new GenerateModel
            {
                LisFields = new System.Collections.Generic.List<FieldInfo> { mapped, other },
                _templateInfo = new TemplateInfo { TempPath = dir }
            };

            // The bare name resolves to Maps/names.map under TempPath. The key user_id matches
            // USER_ID lower-cased, while remark has no entry and keeps its column name as its
            // field name.
            model.UseFieldMap("names.map");

            Assert.Equal("UserId", mapped._FieldName);
            Assert.Equal("remark", other._FieldName);
            // MapValue looks the column name up as written; the renaming above matches it lower-cased.
            Assert.Null(mapped.MapValue);
            Assert.Equal("remark", other.MapValueNotFoundRetunName);
            var exact = new FieldInfo { ColName = "user_id" };
            model.LisFields.Add(exact);
            // A full path is used as given, and this column, written in lower case exactly like
            // the key, is the one MapValue finds.
            model.UseFieldMap(Path.Combine(dir, "Maps", "names.map"));
            Assert.Equal("UserId", exact.MapValue);

            // A map name that has no file under Maps throws the tool's own exception type.
            Assert.Throws<global::DbModels.Applications.ExceptionForTool>(() => model.UseFieldMap("missing.map"));
        }
    }
}
