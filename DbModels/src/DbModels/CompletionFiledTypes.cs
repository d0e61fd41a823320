/*
 * Defines six named int constants, implicitly numbered 0 through 5 in declaration order.
 */
namespace DbModels
{
    public enum CompletionFiledTypes : int
    {
        CLASS,
        METHOD,
        PROPERTY,
        HTML,
        /// <summary>
        /// HTMLGreen is 4, so inserting or reordering members shifts every later value.
        /// </summary>
        HTMLGreen,
        ENUM
    }
}
