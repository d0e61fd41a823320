/*
 * Serializes an object to XML, encodes the bytes as Base64 and stores them under a name, in the
 * format LYPSerializerTools reads back.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using SaveData.BLL;
using SaveData.Model;

namespace LYPUtils
{
    /// <summary>
    /// 把对象按名称保存到本地数据库（XML，Base64）
    /// </summary>
    public static class LYPXMLHandler
    {
        /// <summary>
        /// 保存对象，同名的覆盖
        /// </summary>
        public static bool SaveEntitySerializableByXmlBase64<T>(T entity, string saveName)
        {
            using (var stream = new MemoryStream())
            {
                new XmlSerializer(typeof(T)).Serialize(stream, entity);
                // ToArray returns every written byte whatever the stream position is. The result
                // is whatever UpdateOrAddBySaveName reports.
                return new DicsBLL().dal.UpdateOrAddBySaveName(new DicsModel { SaveName = saveName, SaveContent = Convert.ToBase64String(stream.ToArray()) });
            }
        }
    }
}
