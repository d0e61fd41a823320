/*
 * Maps each directory id in an uploaded list to its new server id.
 */
using System.Collections.Generic;

namespace SaveData.Yun
{
    /// <summary>
    /// 上传的返回：上传列表中目录的Id对应服务上的新Id
    /// </summary>
    public class UploadRet
    {
        public Dictionary<int, int> DicGuids { get; set; }
    }
}
