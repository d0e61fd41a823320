/*
 * Tests batch generation through PlOutFileInfo.Generate. Each plan entry renders its template once
 * for every table in its list and writes the results under OutDir. Errors go to a callback with
 * the table they came from, or with null when they belong to no table. Template and Plan build the
 * template tree and the plan entries in temporary folders. GenerationFixture supplies the
 * generation setup and the sample shop database.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DbModels;
using DbModels.MainWinCls;
using DbModels.TemplateInfos;
using LYPUtils;
using Xunit;

namespace CodeGeneration.Tests.Generation
{
    /// <summary>
    /// Batch generation (PlGeneratorCodeWin): each checked template writes one file per table into the output folder,
    /// below the template's folder in the tree when the tree is kept (SavePlOutData.InitFileInfos).
    /// </summary>
    public class BatchGenerationTests
    {
        /// <summary>
        /// A template file in a folder below the tree's root.
        /// </summary>
        static FileInfomation Template(FileInfomation root, string folder, string name, string text)
        {
            var dir = new FileInfomation { FullPath = Path.Combine(root.FullPath, folder), Type = FileType.Directory, ParentItem = root };
            Directory.CreateDirectory(dir.FullPath);
            var file = new FileInfomation { FullPath = Path.Combine(dir.FullPath, name), Type = FileType.File, ParentItem = dir };
            File.WriteAllText(file.FullPath, text);
            return file;
        }

        /// <summary>
        /// The plan entry InitFileInfos makes for a checked template when the tree is kept.
        /// </summary>
        static PlOutFileInfo Plan(FileInfomation template, string outDir, List<TableInfo> tables)
        {
            // OutDir is the output folder plus the template's folder relative to the root, which
            // keeps the tree: Models/Entity.cs writes into outDir/Models. Name is the template's
            // Header.
            return new PlOutFileInfo(null, template.IsCustomAdapterInfo) { FileInfomation = template, OutDir = Path.Combine(outDir, template.GetParentPathWithoutRoot()), TablesList = tables, Name = template.Header };
        }

        [Fact]
        public void TwoTemplatesForTwoTablesWriteFourFilesInTheKeptTree()
        {
            GenerationFixture.Init();
            var shop = GenerationFixture.ShopDatabase();
            var tables = new List<TableInfo> { shop.Table("users"), shop.Table("orders") };
            var root = new FileInfomation { FullPath = Directory.CreateTempSubdirectory().FullName, Type = FileType.Directory };
            var entity = Template(root, "Models", "Entity.cs", "public class @Model.TableName {}");
            // This template sets Config.OutFileSuffix to ".sql", so its files end in .sql, while
            // Entity.cs gives files ending in .cs.
            var sql = Template(root, "Sql", "Select.txt", "@{ Model.Config.OutFileSuffix = \".sql\"; }select * from @Model.TableName");
            string outDir = Directory.CreateTempSubdirectory().FullName;

            // Each plan yields one entry per file it wrote, and any error fails the test at once
            // through the callback.
            var written = new[] { entity, sql }.SelectMany(t => Plan(t, outDir, tables).Generate(null, (table, ex) => Assert.Fail(ex.Message))).ToList();

            // Two templates times two tables gives 4 files, each named after its table.
            Assert.Equal(4, written.Count);
            Assert.Equal("public class users {}", File.ReadAllText(Path.Combine(outDir, "Models", "users.cs")));
            Assert.Equal("public class orders {}", File.ReadAllText(Path.Combine(outDir, "Models", "orders.cs")));
            Assert.Equal("select * from users", File.ReadAllText(Path.Combine(outDir, "Sql", "users.sql")));
            Assert.Equal("select * from orders", File.ReadAllText(Path.Combine(outDir, "Sql", "orders.sql")));
        }

        [Fact]
        public void ATemplateThatDoesNotCompileAndAMissingOutputFolderAreErrors()
        {
            GenerationFixture.Init();
            var shop = GenerationFixture.ShopDatabase();
            var root = new FileInfomation { FullPath = Directory.CreateTempSubdirectory().FullName, Type = FileType.Directory };
            // The model has no member called NoSuchMember, so rendering fails for each table.
            var broken = Template(root, "Models", "Broken.cs", "@Model.NoSuchMember");
            var errors = new List<(TableInfo, System.Exception)>();

            var plan = Plan(broken, Directory.CreateTempSubdirectory().FullName, new List<TableInfo> { shop.Table("users") });
            // The failure writes nothing. The callback receives the table, users, and an exception
            // whose message names the missing member.
            Assert.Empty(plan.Generate(null, (table, ex) => errors.Add((table, ex))));
            Assert.Equal("users", errors.Single().Item1.TableName);
            Assert.Contains("NoSuchMember", errors.Single().Item2.Message);

            errors.Clear();
            // With no output folder the error is not tied to any table, so the callback receives
            // null as the table and the message checked below.
            plan.OutDir = null;
            Assert.Empty(plan.Generate(null, (table, ex) => errors.Add((table, ex))));
            Assert.Null(errors.Single().Item1);
            Assert.Equal("输出目录未设置！", errors.Single().Item2.Message);
        }
    }
}
