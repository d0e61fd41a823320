/*
 * The constructor accepts a length but keeps no value from it.
 */
namespace System.ComponentModel.DataAnnotations.Schema
{
    public class MaxLengthAttribute : Attribute
    {
        public MaxLengthAttribute(int maxlength)
        {

        }
    }
}
