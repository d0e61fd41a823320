using GalveLor;

namespace CodeGeneration.Helps
{
    /// <summary>
    /// 代码文件的帮助方法
    /// </summary>
    public static class CodeHelps
    {
        /// <summary>
        /// 文件内容的MD5
        /// </summary>
        public static string GetMD5Hash(string path)
        {
            return RetTemplateList.FileMd5(path);
        }
    }
}
