/*
 * The constructor accepts a name argument but stores nothing from it.
 */
namespace System.ComponentModel.DataAnnotations.Schema
{
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(string TemplatePid)
        {
        }
    }
}
