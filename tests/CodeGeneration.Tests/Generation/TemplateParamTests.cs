/*
 * Tests a template that asks for a parameter through Model.InitParamByGlobal and prints the value
 * it receives. The static Param.Dialog is replaced with lambdas that play the user and is put back
 * in finally.
 */
using DbModels;
using DbModels.TemplateInfos;
using Xunit;

namespace CodeGeneration.Tests.Generation
{
    /// <summary>
    /// Template parameters: a template asks through Model.InitParamByGlobal, the dialog (Param.Dialog, GetParamWin
    /// in the program) confirms, and the value is remembered for the template's identification.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class TemplateParamTests
    {
        /// <summary>
        /// The template builds a StringParam whose default is "Default", passes it to
        /// InitParamByGlobal, and prints "class" followed by the parameter's value.
        /// </summary>
        const string Template = "@using DbModels\n@{ var name = new StringParam { ParamTitle = \"类名\", Value = \"Default\" }; Model.InitParamByGlobal(\"实体\", \"entity.cs\", name); }class @name.Value";

        [Fact]
        public void AConfirmedValueReachesTheTemplateAndIsRestoredNextTime()
        {
            GenerationFixture.Init();
            var dialog = Param.Dialog;
            try
            {
                Param.Dialog = p =>
                {
                    ((StringParam)p.Params[0]).SetParam("Customer", p.Used);
                    return true;
                };
                Assert.Equal("class Customer", FastTemplateFactory.Exec(new TemplateInfo { TempateContent = Template }, true, null, new GenerateModel()));

                string shown = null;
                Param.Dialog = p =>
                {
                    shown = ((StringParam)p.Params[0]).Value;
                    return false;
                };
                // The second run's dialog cancels, yet it is shown Customer and the output is
                // still Customer. The value comes from the confirmed first run, not from the
                // template's default.
                Assert.Equal("class Customer", FastTemplateFactory.Exec(new TemplateInfo { TempateContent = Template }, true, null, new GenerateModel()));
                Assert.Equal("Customer", shown);
            }
            finally
            {
                Param.Dialog = dialog;
            }
        }
    }
}
