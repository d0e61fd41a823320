/*
 * Uploads a template list into a cloud folder through YunSyncClient and, when the upload succeeds,
 * wraps the returned id map in an UploadRet so callers read DicGuids from Data.
 */
using DbModels.NetWorks;
using GalveLor;
using GalveLor.RetModels;

namespace SaveData.Yun
{
    /// <summary>
    /// 云同步的上传
    /// </summary>
    public static class SaveYunHandleUtilsExtends
    {
        /// <summary>
        /// 把目录和文件上传到云目录parentId下（-1为云的根目录）；DataObject为UploadRet
        /// </summary>
        public static RetCode SubUploadSyncTemplateDir(this RetTemplateList retTemplateList, string guid, double parentId)
        {
            // A negative parentId, such as -1 for the root, is sent as 0; other values are
            // truncated to int, so 12.7 becomes 12.
            var ret = YunSyncClient.Upload(retTemplateList, parentId < 0 ? 0 : (int)parentId);
            if (ret.IsSuccess())
            {
                // The cast uses as, so a Data value that is not a Dictionary<int, int> gives a
                // null DicGuids instead of throwing.
                ret.Data = new UploadRet { DicGuids = ret.Data as System.Collections.Generic.Dictionary<int, int> };
            }
            return ret;
        }
    }
}
