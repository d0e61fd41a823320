/*
 * Checks the string extensions that templates use to turn names between column, property and word
 * forms, and to strip a leading comment marker from a first row. Each case is one literal and its
 * expected result.
 */
using DbModels;
using Xunit;

namespace CodeGeneration.Tests.DbModels
{
    /// <summary>
    /// The name conversions templates call.
    /// </summary>
    public class CodeStaticHelperTests
    {
        [Fact]
        public void NamesConvertBetweenColumnAndPropertyForms()
        {
            Assert.Equal("user_Name", "UserName".ToSeparate("_"));
            Assert.Equal("user_Name", "User Name".ToSeparate("_"));
            // Underscores split the words, and a run of them leaves no empty word: "_user__name"
            // gives UserName.
            Assert.Equal("UserName", "_user__name".ToTitleCase());
            Assert.Equal("get user name", "GetUserName".ToWord());
            Assert.Equal("abc", "// abc".ReplaceFirstRowStr("//"));
            Assert.Equal("abc", "abc".ReplaceFirstRowStr("//"));
            Assert.Equal("", "//".ReplaceFirstRowStr("//"));
            Assert.Equal("", "// ".ReplaceFirstRowStr("//"));
            Assert.Equal("", "".ReplaceFirstRowStr("//"));
        }
    }
}
