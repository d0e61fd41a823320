/*
 * Attribute with no members or data; it only marks its target.
 */
namespace System.ComponentModel.DataAnnotations
{
    public class NotMappedAttribute : Attribute
    {
        public NotMappedAttribute()
        {

        }
    }
}
