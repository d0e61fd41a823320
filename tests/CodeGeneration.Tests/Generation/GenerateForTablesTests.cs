using System;
using System.Collections.Generic;
using System.IO;
using DbModels;
using DbModels.TemplateInfos;
using MySql.Data.MySqlClient;
using Xunit;

namespace CodeGeneration.Tests.Generation
{
    /// <summary>
    /// Generating with the editor's template for the selected tables (GridEditor: a GenerateModel per table,
    /// FastTemplateFactory) and for a table into a folder (SaveToDirWin: GenProcessor).
    /// </summary>
    public class GenerateForTablesTests
    {
        const string Template = "class @Model.TableName { @foreach (var f in Model.LisFields) {<text>@f.ColName:@f.FieldType;</text>} } in @Model.DbName";

        [Fact]
        public void EachSelectedTableOfASqliteFileGetsItsOwnOutput()
        {
            GenerationFixture.Init();
            var shop = GenerationFixture.ShopDatabase();
            var templateInfo = new TemplateInfo { TempateContent = Template };
            using (var dataContext = templateInfo.CreateDataContext())
            {
                Assert.Equal("class users { id:INTEGER;user_name:VARCHAR(40); } in shop", FastTemplateFactory.Exec(templateInfo, true, dataContext, new GenerateModel(shop.Table("users"))));
                Assert.Equal("class orders { id:INTEGER;total:DECIMAL(10,2); } in shop", FastTemplateFactory.Exec(templateInfo, true, dataContext, new GenerateModel(shop.Table("orders"))));
            }
            Assert.Equal("orders", templateInfo.GenerateModel.TableName);
        }

        [Fact]
        public void IntoAFolderEachTableIsGeneratedFromTheEditorText()
        {
            GenerationFixture.Init();
            var shop = GenerationFixture.ShopDatabase();
            Assert.Equal("class users { id:INTEGER;user_name:VARCHAR(40); } in shop", GenProcessor.Gen(Template, null, shop.Table("users")).Result);
            Assert.Equal("class orders { id:INTEGER;total:DECIMAL(10,2); } in shop", GenProcessor.Gen(Template, null, shop.Table("orders")).Result);
        }

        [Fact]
        public void ATableOnMariaDbGetsItsOwnOutput()
        {
            GenerationFixture.Init();
            string server = Environment.GetEnvironmentVariable("CODEGEN_MYSQL") ?? throw new InvalidOperationException("CODEGEN_MYSQL is not set: run tests/run.sh");
            string db = "codegen_gen_" + Guid.NewGuid().ToString("N");
            using (var connection = new MySqlConnection(server))
            {
                connection.Open();
                new MySqlCommand("CREATE DATABASE `" + db + "`; CREATE TABLE `" + db + "`.customer (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, email VARCHAR(80) NOT NULL);", connection).ExecuteNonQuery();
                try
                {
                    var database = new DatabaseInfo { DbName = db };
                    var table = new TableInfo(TableTypes.Table) { TableName = "customer", LisFields = new List<FieldInfo>() };
                    var columns = new MySqlCommand("select column_name, data_type from information_schema.columns where table_schema = @db and table_name = 'customer' order by ordinal_position", connection);
                    columns.Parameters.AddWithValue("@db", db);
                    using (var reader = columns.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            table.LisFields.Add(new FieldInfo { ColName = reader.GetString(0), FieldType = reader.GetString(1) });
                        }
                    }
                    database.AddTable(table);

                    Assert.Equal("class customer { id:int;email:varchar; } in " + db, FastTemplateFactory.Exec(new TemplateInfo { TempateContent = Template }, true, null, new GenerateModel(table)));
                }
                finally
                {
                    new MySqlCommand("DROP DATABASE `" + db + "`", connection).ExecuteNonQuery();
                }
            }
        }
    }
}
