/*
 * The constructor takes a name and discards it; no members.
 */
namespace System.ComponentModel.DataAnnotations
{
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name)
        {

        }
    }
}
