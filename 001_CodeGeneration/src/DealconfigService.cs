namespace CodeGeneration
{
    public class DealconfigService
    {
        public static class ModelHelper
        {
        }
    }
}
