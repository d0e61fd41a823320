namespace CodeGeneration.Servers.Cls
{
    /// <summary>
    /// 生成错误的类型
    /// </summary>
    public enum ErrorTypes
    {
    }
}
