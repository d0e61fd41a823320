namespace CodeGeneration.UserControls.YunShareDirTree
{
    public class YunShareModel
    {
    }
}
