/*
 * Tests rendering one template for single tables of the sample database, first through
 * FastTemplateFactory.Exec with a data context and then through GenProcessor.Gen. Both paths must
 * give the same text.
 */
using DbModels;
using DbModels.TemplateInfos;
using Xunit;

namespace CodeGeneration.Tests.Generation
{
    /// <summary>
    /// Generating with the editor's template for the selected tables (GridEditor: a GenerateModel per table,
    /// FastTemplateFactory) and for a table into a folder (SaveToDirWin: GenProcessor).
    /// </summary>
    public class GenerateForTablesTests
    {
        /// <summary>
        /// The template prints the table name, each field as column:type, and the database name, so
        /// one output shows the whole model. For users it gives id:INTEGER;user_name:VARCHAR(40).
        /// </summary>
        const string Template = "class @Model.TableName { @foreach (var f in Model.LisFields) {<text>@f.ColName:@f.FieldType;</text>} } in @Model.DbName";

        [Fact]
        public void EachSelectedTableOfASqliteFileGetsItsOwnOutput()
        {
            GenerationFixture.Init();
            var shop = GenerationFixture.ShopDatabase();
            var templateInfo = new TemplateInfo { TempateContent = Template };
            // One data context made from the template serves both calls and is disposed at the end
            // of the block.
            using (var dataContext = templateInfo.CreateDataContext())
            {
                Assert.Equal("class users { id:INTEGER;user_name:VARCHAR(40); } in shop", FastTemplateFactory.Exec(templateInfo, true, dataContext, new GenerateModel(shop.Table("users"))));
                Assert.Equal("class orders { id:INTEGER;total:DECIMAL(10,2); } in shop", FastTemplateFactory.Exec(templateInfo, true, dataContext, new GenerateModel(shop.Table("orders"))));
            }
            // Exec leaves the model it was last given on the TemplateInfo, so after both calls
            // that model is orders.
            Assert.Equal("orders", templateInfo.GenerateModel.TableName);
        }

        [Fact]
        public void IntoAFolderEachTableIsGeneratedFromTheEditorText()
        {
            GenerationFixture.Init();
            var shop = GenerationFixture.ShopDatabase();
            // Gen takes the template text itself, with null as its second argument, and its Result
            // holds the output.
            Assert.Equal("class users { id:INTEGER;user_name:VARCHAR(40); } in shop", GenProcessor.Gen(Template, null, shop.Table("users")).Result);
            Assert.Equal("class orders { id:INTEGER;total:DECIMAL(10,2); } in shop", GenProcessor.Gen(Template, null, shop.Table("orders")).Result);
        }
    }
}
