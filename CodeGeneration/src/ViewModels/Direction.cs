namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// 通知出现的方向
    /// </summary>
    public enum Direction
    {
        Left,
        Right
    }
}
