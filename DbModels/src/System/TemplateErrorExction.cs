/*
 * Exception subclass with no members beyond its implicit parameterless constructor.
 */
namespace System
{
    public class TemplateErrorExction : Exception
    {

    }
}
