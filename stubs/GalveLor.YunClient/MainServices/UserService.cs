// Stand-in for the maker's user service (GalveLor.MainServices); not the real service. It reads the session's
// account from the online service's stand-in (ApiClient's folder); the licence check always refuses.
using System;
using GalveLor.RetModels;
using GalveLor.YunClient;

namespace GalveLor.MainServices
{
    /// <summary>
    /// The logged-in user, and the licence (date line) check.
    /// </summary>
    public class UserService
    {
        static UserService _Instance;

        /// <summary>
        /// The service; the logged-in user (UserModel), if there is one, is handed to onUser first.
        /// </summary>
        public static UserService GetSingleTon(Action<object> onUser)
        {
            _Instance = _Instance ?? new UserService();
            var user = ApiClient.ForServices().LoginUser();
            if (user != null)
            {
                onUser?.Invoke(user);
            }
            return _Instance;
        }

        /// <summary>
        /// The licence and expiry check: it always refuses, so onPass is never called.
        /// </summary>
        public void IsPassDateLine(out RetCode retcode, Action<UserModel> onPass)
        {
            retcode = RetCodes.Error("授权已过期，未通过校验");
        }
    }
}
