/*
 * Tests that a map saved into a Maps folder is applied when a template calls Model.UseFieldMap,
 * which renames the mapped field and sets its flags.
 */
using System.Collections.Generic;
using System.IO;
using DbModels;
using DbModels.TemplateInfos;
using Xunit;

namespace CodeGeneration.Tests.Generation
{
    /// <summary>
    /// A map saved by the map editor (EidtorMapWin, MapHelper.Save) renames fields in generation (UseFieldMap).
    /// </summary>
    public class MapGenerationTests
    {
        [Fact]
        public void AMapRenamesAFieldAndGivesItsFlags()
        {
            GenerationFixture.Init();
            string dir = Directory.CreateTempSubdirectory().FullName;
            var map = new Map();
            map.Items.Add(new MapItem { ColName = "user_name", PropName = "UserName", TypeName = "string", NotNull = false, IsIdentification = true });
            MapHelper.Save(new FileInfomation { FullPath = Path.Combine(dir, "Maps", "names.map") }, map);
            var users = GenerationFixture.ShopDatabase().Table("users");
            // The map is saved in the Maps folder beside TemplateFile, which is where the bare
            // name "names.map" is found.
            var templateInfo = new TemplateInfo { TemplateFile = Path.Combine(dir, "Entity.cs"), TempateContent = "@{ Model.UseFieldMap(\"names.map\"); }@foreach (var f in Model.LisFields) {<text>@(f._FieldName)(@f._IsIdentificationProperty,@f._IsNullableProperty) </text>}" };

            string result = FastTemplateFactory.Exec(templateInfo, true, null, new GenerateModel(users));

            // user_name becomes UserName, and its flags print as True,True, in line with
            // IsIdentification = true and NotNull = false. id has no map entry and keeps its name.
            Assert.Equal("id(True,True) UserName(True,True) ", result);
        }
    }
}
