namespace dotNetDbHelper
{
    public static class DapperbExtend
    {
    }
}
