namespace DbModels
{
    /// <summary>
    /// Members take their default int values in declaration order, CLASS = 0 through ENUM = 5, so
    /// reordering changes stored numbers.
    /// </summary>
    public enum CompletionFiledTypes : int
    {
        CLASS,
        METHOD,
        PROPERTY,
        HTML,
        HTMLGreen,
        ENUM
    }


    public class DoubleParam : ValueBase<double> { }
    public class FileParam : ValueBase<string>
    {
        /// <summary>
        /// Filter applies only to file choice.
        /// </summary>
        public string Filter { get; set; }
    }
    public class DirParam : ValueBase<string> { }
    public class IntParam : ValueBase<int> { }
    public class StringParam : ValueBase<string> { }
    public class SelectParam : ValueBase<string>
    {
        public string[] Selects { get; set; }
    }
    public class BoolParam : ValueBase<bool> { }
}
