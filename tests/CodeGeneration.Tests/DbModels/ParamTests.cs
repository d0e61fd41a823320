/*
 * Tests template parameters in three ways. A list of ParamBase subclasses survives JSON when it is
 * read with JsonParamBaseConverter. Param.CopyTo copies values between lists by parameter type.
 * Param.ShowDialog goes through the static Param.Dialog hook. The dialog tests replace that hook
 * with a lambda that plays the user's choice, and put the old hook back in finally, because the
 * hook is static and shared across the store collection.
 */
using System.Collections.Generic;
using DbModels;
using Newtonsoft.Json;
using Xunit;

namespace CodeGeneration.Tests.DbModels
{
    /// <summary>
    /// Template parameters: their JSON form, copying by type, and the dialog that remembers them.
    /// </summary>
    [Collection(StoreCollection.Name)]
    public class ParamTests
    {
        [Fact]
        public void ParametersRoundTripThroughJsonAsTheirOwnTypes()
        {
            var list = new List<ParamBase>
            {
                new BoolParam { ParamTitle = "b", Value = true },
                new SelectParam { ParamTitle = "s", Value = "y", Selects = new[] { "x", "y" } },
                new IntParam { ParamTitle = "i", Value = 3, DefaultValue = 1 },
                new FileParam { ParamTitle = "f", Value = "a.txt", Filter = "*.txt" }
            };

            // The converter lets each item come back as its own subclass. That is why the casts
            // below succeed and why the subclass-only fields Selects, DefaultValue and Filter
            // survive the round trip.
            var back = JsonConvert.DeserializeObject<List<ParamBase>>(JsonConvert.SerializeObject(list), new JsonParamBaseConverter());

            Assert.True(((BoolParam)back[0]).Value);
            Assert.Equal(new[] { "x", "y" }, ((SelectParam)back[1]).Selects);
            Assert.Equal(1, ((IntParam)back[2]).DefaultValue);
            Assert.Equal("*.txt", ((FileParam)back[3]).Filter);
            // ParamType follows the class (File for a FileParam) without being set in the
            // initializer.
            Assert.Equal(ParamType.File, back[3].ParamType);
        }

        [Fact]
        public void CopyToMatchesByTypeAndLeavesOthers()
        {
            var from = new List<ParamBase> { new StringParam { Value = "new" }, new DoubleParam { Value = 2.5 } };
            var to = new List<ParamBase> { new StringParam { Value = "old" }, new DoubleParam(), new BoolParam { Value = true } };

            // Each item of from finds the item of the same type in to, so the string and the
            // double get the new values.
            Param.CopyTo(from, to);

            Assert.Equal("new", ((StringParam)to[0]).Value);
            Assert.Equal(2.5, ((DoubleParam)to[1]).Value);
            // The BoolParam has no counterpart in from and keeps true.
            Assert.True(((BoolParam)to[2]).Value);
            // A Param given two StringParams, both without a title, makes the constructor throw.
            Assert.Throws<System.Exception>(() => new Param("t", null, new StringParam(), new StringParam()));
        }

        [Fact]
        public void ProjectParametersAreRememberedAfterConfirm()
        {
            var dialog = Param.Dialog;
            try
            {
                Param.Dialog = p =>
                {
                    ((StringParam)p.Params[0]).Value = "chosen";
                    return true;
                };
                // The dialog writes "chosen" and confirms. With the second argument true, the
                // value is remembered for the key "id".
                new Param("project", null, new StringParam { ParamTitle = "name" }).ShowDialog("id", true);

                string seen = null;
                Param.Dialog = p =>
                {
                    seen = ((StringParam)p.Params[0]).Value;
                    return false;
                };
                new Param("project", null, new StringParam { ParamTitle = "name" }).ShowDialog("id", true);
                // A fresh Param under the same key shows the remembered "chosen" instead of its
                // own empty value, even though this dialog then cancels.
                Assert.Equal("chosen", seen);

                // With no dialog hook set, ShowDialog returns null.
                Param.Dialog = null;
                Assert.Null(new Param("project", null, new StringParam()).ShowDialog("id", true));
            }
            finally
            {
                Param.Dialog = dialog;
            }
        }

        [Fact]
        public void TemplateParametersAreSavedWhenTheGeneratorHasNoneYet()
        {
            var dialog = Param.Dialog;
            try
            {
                var model = new GenerateModel { Identification = "nodoc" };
                // Params is null, so the generator has no saved parameters yet. ShowDialog without
                // the flag then stores them as JSON in Documentation.Params under the key "nodoc",
                // and the stored text contains the value "v".
                model.Documentation.Params = null;
                Param.Dialog = p => true;
                new Param("nodoc", model, new StringParam { ParamTitle = "name", Value = "v" }).ShowDialog("nodoc");
                Assert.Contains("\"v\"", model.Documentation.Params["nodoc"]);
            }
            finally
            {
                Param.Dialog = dialog;
            }
        }
    }
}
