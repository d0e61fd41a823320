namespace DbModels.ApplicationFunctionSetting
{
    /// <summary>
    /// 功能设置：SavePlOutData以using static导入，其中没有程序用到的成员
    /// </summary>
    public static class FunctionSetting
    {
    }
}
