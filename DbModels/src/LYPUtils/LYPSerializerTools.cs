/*
 * Reads an object stored by name as Base64-encoded XML, which is the format LYPXMLHandler writes.
 * A missing, empty or unreadable entry gives default(T).
 */
using System;
using System.IO;
using System.Xml.Serialization;
using SaveData.BLL;

namespace LYPUtils
{
    /// <summary>
    /// 读取按名称保存在本地数据库中的对象（XML，Base64）
    /// </summary>
    public static class LYPSerializerTools
    {
        /// <summary>
        /// 读取保存的对象，没有保存或无法读取时为默认值
        /// </summary>
        public static T DeXmlSerializerBase64<T>(string saveName)
        {
            var saved = new DicsBLL().GetModel(saveName);
            // A missing row and empty content are treated the same way.
            if (saved == null || string.IsNullOrEmpty(saved.SaveContent))
            {
                return default(T);
            }
            try
            {
                // The Base64 text is decoded back to the XML bytes and then deserialized.
                using (var stream = new MemoryStream(Convert.FromBase64String(saved.SaveContent)))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException)
            {
                // A FormatException comes from bad Base64 and an InvalidOperationException from
                // XML that does not fit T. Both are logged and give default. Other exceptions
                // propagate.
                LogHelper.WriteLog("读取保存的" + saveName + "失败：" + ex.Message, LogHelper.MessageType.ERROR);
                return default(T);
            }
        }
    }
}
