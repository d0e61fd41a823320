/*
 * Email address that a password-reset reply carries.
 */
namespace GalveLor.RetDataModels
{
    /// <summary>
    /// 找回密码的返回：重置后的密码发往的邮箱
    /// </summary>
    public class FindPwdData
    {
        public string Email { get; set; }
    }
}
