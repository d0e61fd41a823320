using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DbModels.NetWorks.Models.Yun;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CodeGeneration.Helps
{
    /// <summary>
    /// 共享的内容：绑定的文件、语言和上传信息，序列化后上传
    /// </summary>
    public class Serization
    {
        /// <summary>
        /// 绑定的文件（BindFile列表的JSON）
        /// </summary>
        public string BindFiles { get; set; }

        /// <summary>
        /// 共享时的环境
        /// </summary>
        public ShareContext context { get; set; }

        /// <summary>
        /// 语言代码
        /// </summary>
        public int Language { get; set; } = -1;

        /// <summary>
        /// 上传信息，含打包好的压缩文件
        /// </summary>
        public SharedModel YunSharedModel { get; set; }

        /// <summary>
        /// 打包绑定的文件并序列化
        /// </summary>
        public Task<string> Serliable()
        {
            return Task.Run(() =>
            {
                if (YunSharedModel != null && YunSharedModel.ZipFiles == null)
                {
                    YunSharedModel.ZipFiles = TempFilesHelp.BuildZipFs(BindFiles, YunSharedModel.ZipPath);
                }
                return JsonConvert.SerializeObject(this);
            });
        }

        /// <summary>
        /// 读取序列化的内容；服务保存的文件清单（SharedModel列表）读作只有压缩文件的上传信息
        /// </summary>
        public static Serization Load(string content)
        {
            var token = JToken.Parse(content);
            if (token is JArray)
            {
                var models = token.ToObject<List<SharedModel>>();
                return new Serization
                {
                    YunSharedModel = new SharedModel
                    {
                        FileCount = models.Count,
                        ZipFiles = models.Select(m => new ZipFile { Uid = m.Uid, FilePath = m.FilePath, ZipPath = m.FileName }).ToList()
                    }
                };
            }
            return token.ToObject<Serization>();
        }
    }
}
