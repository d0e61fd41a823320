using GalveLor;

namespace LYPrism
{
    /// <summary>
    /// 当前登录的用户
    /// </summary>
    public static class VipHelper
    {
        /// <summary>
        /// 当前用户，未登录为null
        /// </summary>
        public static UserModel User { get; set; }
    }
}
