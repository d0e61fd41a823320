using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace SOLVARIAUtils.FileOperates
{
    /// <summary>
    /// 本地文件的读写
    /// </summary>
    public static class NativeInformation
    {
        /// <summary>
        /// 读取JSON文件为对象，文件不存在或无法读取时为默认值
        /// </summary>
        public static T GetJsonFileToObject<T>(string path)
        {
            if (!File.Exists(path))
            {
                return default(T);
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(path, Encoding.UTF8));
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// 把对象保存为JSON文件
        /// </summary>
        public static void SaveToFile(string path, object obj)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(obj, Formatting.Indented), Encoding.UTF8);
        }

        /// <summary>
        /// 文本的MD5，32位小写
        /// </summary>
        public static string GetMd5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
