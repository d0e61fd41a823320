namespace CodeGeneration.UserControls
{
    /// <summary>
    /// 选中前询问是否可以选中
    /// </summary>
    public delegate bool CanCheckRunAfter();
}
