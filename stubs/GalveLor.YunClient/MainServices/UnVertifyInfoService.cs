// Stand-in for the maker's service that takes reports of devices failing the check (GalveLor.MainServices); not
// the real service. Reports are kept in unvertify.json in the online service's stand-in folder.
using System;
using System.Collections.Generic;
using GalveLor.RetModels;
using GalveLor.YunClient;

namespace GalveLor.MainServices
{
    /// <summary>
    /// Reports of devices that failed the check.
    /// </summary>
    public class UnVertifyInfoService
    {
        static UnVertifyInfoService _Instance;
        Action<object> onData;

        /// <summary>
        /// The service; onData receives the reports it stores.
        /// </summary>
        public static UnVertifyInfoService GetSingleTon(Action<object> onData)
        {
            _Instance = _Instance ?? new UnVertifyInfoService();
            _Instance.onData = onData;
            return _Instance;
        }

        /// <summary>
        /// Stores the reports.
        /// </summary>
        public void AddUnVertifyInfoModel(List<UnVertifyInfoModel> models, out RetCode retcode)
        {
            ApiClient.ForServices().AddToFile("unvertify.json", models);
            retcode = RetCodes.Success("");
            onData?.Invoke(models);
        }
    }
}
