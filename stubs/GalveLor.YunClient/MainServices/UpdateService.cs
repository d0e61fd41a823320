// Stand-in for the maker's update service (GalveLor.MainServices); not the real service. The update feed is the
// list in updates.json in the online service's stand-in folder; with none there, there is no update.
using System;
using System.Collections.Generic;
using DbModels;
using GalveLor.RetModels;
using GalveLor.YunClient;

namespace GalveLor.MainServices
{
    /// <summary>
    /// The update feed.
    /// </summary>
    public class UpdateService
    {
        static UpdateService _Instance;
        Action<object> onData;

        /// <summary>
        /// The service; onData receives each feed the service reads.
        /// </summary>
        public static UpdateService GetSingleTon(Action<object> onData)
        {
            _Instance = _Instance ?? new UpdateService();
            _Instance.onData = onData;
            return _Instance;
        }

        public void GetUpdateinfoModels(out RetCode retcode)
        {
            GetUpdateinfoModels(out retcode, null);
        }

        public void GetUpdateinfoModels(Action<RetCode> onRet, Action<List<UpdateinfoModel>> onOk)
        {
            GetUpdateinfoModels(out RetCode retcode, onOk);
            onRet?.Invoke(retcode);
        }

        /// <summary>
        /// Reads the feed; when it has items, onData and onOk receive them, otherwise retcode says there are
        /// none.
        /// </summary>
        public void GetUpdateinfoModels(out RetCode retcode, Action<List<UpdateinfoModel>> onOk)
        {
            var list = ApiClient.ForServices().ReadFile<List<UpdateinfoModel>>("updates.json");
            if (list.Count == 0)
            {
                retcode = new RetCode { ResultCode = RetCodes.NullError.Code, Message = "没有更新" };
                return;
            }
            retcode = RetCodes.Success("");
            onData?.Invoke(list);
            onOk?.Invoke(list);
        }
    }
}
