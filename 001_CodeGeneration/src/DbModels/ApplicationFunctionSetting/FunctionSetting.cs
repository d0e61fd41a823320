namespace DbModels.ApplicationFunctionSetting
{
    public static class FunctionSetting
    {
    }
}
