/*
 * Sets up RazorEngine in a static constructor and points GenerateModel.RenderFun at it. C# runs
 * that constructor before the first use of any static member, so calling the empty Init is enough
 * to configure rendering. ShopDatabase writes two tables into a new SQLite file and reads the
 * schema back into a DatabaseInfo. The Table extension then picks one of those tables by name.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DbModels;
using RazorEngine;
using RazorEngine.Configuration;
using RazorEngine.Templating;
using SaveData;

namespace CodeGeneration.Tests.Generation
{
    /// <summary>
    /// Rendering as the program's start sets it up (MainWindow.ConfigRazor, MysqlExInfos.InitCallBack),
    /// and the tables of a SQLite file made for the test.
    /// </summary>
    static class GenerationFixture
    {
        static GenerationFixture()
        {
            var config = new TemplateServiceConfiguration();
            config.Debug = false;
            config.Namespaces.Add("System.Linq");
            config.Namespaces.Add("System.Collections.Generic");
            Engine.Razor = RazorEngineService.Create(config);
            // Each render compiles the template source under the key nameof(GenerateModel), with
            // GenerateModel as the model type.
            GenerateModel.RenderFun = (code, model) => Engine.Razor.RunCompile(code, nameof(GenerateModel), typeof(GenerateModel), model);
        }

        /// <summary>
        /// Makes sure rendering is set up.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// A database "shop" read from a new SQLite file with the tables users(id, user_name) and orders(id, total).
        /// </summary>
        public static DatabaseInfo ShopDatabase()
        {
            // CreateTempSubdirectory returns a new folder on each call, so each call gets its own
            // database, which SQLite creates on first use.
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "shop.sqlite");
            var helper = new DbHelperSQLite("Data Source=" + file);
            helper.ExecuteSql("CREATE TABLE users (id INTEGER PRIMARY KEY AUTOINCREMENT, user_name VARCHAR(40) NOT NULL); CREATE TABLE orders (id INTEGER PRIMARY KEY, total DECIMAL(10,2));");
            var database = new DatabaseInfo { DbName = "shop" };
            // The tables come back as users then orders. The filter drops internal tables such as
            // sqlite_sequence, which SQLite adds for the AUTOINCREMENT column.
            foreach (DataRow table in helper.Query("select name from sqlite_master where type = 'table' and name not like 'sqlite_%' order by name desc").Tables[0].Rows)
            {
                var tableInfo = new TableInfo(TableTypes.Table) { TableName = (string)table["name"], LisFields = new List<FieldInfo>() };
                foreach (DataRow field in helper.Query("select name, type, pk from pragma_table_info(@name)", new SQLiteParameter("@name", tableInfo.TableName)).Tables[0].Rows)
                {
                    // Both flags come from pk, as a long. For example, users.id (pk 1) is key and
                    // identity, and user_name (pk 0) is neither; orders.id counts as identity too.
                    tableInfo.LisFields.Add(new FieldInfo { ColName = (string)field["name"], FieldType = (string)field["type"], IsKey = (long)field["pk"] > 0, IsIdentification = (long)field["pk"] > 0 });
                }
                database.AddTable(tableInfo);
            }
            return database;
        }

        public static TableInfo Table(this DatabaseInfo database, string name)
        {
            // Single throws if no table, or more than one table, has that name.
            return database.LisTableInfos.Single(t => t.TableName == name);
        }
    }
}
