/*
 * Reads a JSON object out of a zip archive held in memory and deserializes it to the requested
 * type.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;

namespace GalveLor.EntityConverter
{
    /// <summary>
    /// 压缩包里的实体
    /// </summary>
    public static class GenericZipHelper
    {
        /// <summary>
        /// 读出压缩包第一个文件里的JSON实体
        /// </summary>
        public static T UnZip<T>(byte[] zipBytes)
        {
            // Only the first entry is read and any other entries are ignored. An archive with no
            // entries throws from First().
            using (var zip = new ZipArchive(new MemoryStream(zipBytes), ZipArchiveMode.Read))
            using (var reader = new StreamReader(zip.Entries.First().Open()))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }
    }
}
