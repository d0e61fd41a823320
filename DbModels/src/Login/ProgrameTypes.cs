namespace Login
{
    public enum ProgrameTypes
    {
        /// <summary>
        /// 生成代码
        /// </summary>
        CodeGenerate,
        /// <summary>
        /// Appended after CodeGenerate, so the existing ordinal values keep their meaning.
        /// </summary>
        PdfBuilder
    }
}
