using GalveLor.Entity;
using Newtonsoft.Json;

namespace GalveLor.DbCls
{
    /// <summary>
    /// 传递的数据的读取
    /// </summary>
    public static class JyMsgUtils2
    {
        /// <summary>
        /// 业务异常的返回码
        /// </summary>
        public const int BusinessExceptionCode = -20;

        /// <summary>
        /// 读取序列化的库房项目，内容为空时为null
        /// </summary>
        public static object DeSerializeObj(string content)
        {
            return string.IsNullOrEmpty(content) ? null : JsonConvert.DeserializeObject<SharesEntity>(content);
        }
    }
}
