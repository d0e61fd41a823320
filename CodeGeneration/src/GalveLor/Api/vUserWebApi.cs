using GalveLor;

namespace GalveLor.Api
{
    /// <summary>
    /// 库房和共享的服务接口入口
    /// </summary>
    public static class vUserWebApi
    {
        /// <summary>
        /// 用户的服务接口；服务按会话认人，user为null时需要登录的调用回答31
        /// </summary>
        public static UserWebApi GetApi(UserModel user)
        {
            return new UserWebApi(user);
        }
    }
}
