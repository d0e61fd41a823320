namespace CodeGeneration.Enums
{
    /// <summary>
    /// 模板中常用的写法：名称为提示的文字，值为插入的内容
    /// </summary>
    public static class CodeTemplateLogicKeyValuePair
    {
        public const string Foreach = "foreach (var item in Model.LisFields) { }";
        public const string If = "if (Model.IsHasIdentification()) { }";
        public const string UseFieldMap = "Model.UseFieldMap(\"\");";
        public const string InitParamByGlobal = "Model.InitParamByGlobal(\"\", \"\", new StringParam { ParamTitle = \"\" });";
        public const string Config = "Model.Config.OutFileSuffix = \".cs\";";
    }
}
