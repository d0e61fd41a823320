/*
 * Models the result of a service call as a numeric code, a message and optional data, with 0
 * meaning success. The many differently named properties read and write the same three stores,
 * _Code, _Info and Data, so setting Result also changes Code, ResultCode and ReturnCode. RetCodes
 * supplies fixed failure results as shared static instances, plus factory methods for codes that
 * take a per-call message. The static Do helpers start a new result that keeps the previous
 * result's Data.
 */
using System;

namespace GalveLor.RetModels
{
    public class RetCode
    {
        int _Code;
        string _Info;
        /// <summary>
        /// _Info2 has no alias and Do does not carry it over, so it is lost when a result is
        /// rebuilt.
        /// </summary>
        string _Info2;
        public int Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        public string Info
        {
            get { return _Info; }
            set { _Info = value; }
        }

        public string Info2
        {
            get { return _Info2; }
            set { _Info2 = value; }
        }

        /// <summary>
        /// 成功的返回码
        /// </summary>
        public const int 成功 = 0;

        /// <summary>
        /// 返回码，即Code
        /// </summary>
        public int ResultCode
        {
            get { return _Code; }
            set { _Code = value; }
        }

        /// <summary>
        /// 提示信息，即Info
        /// </summary>
        public string Message
        {
            get { return _Info; }
            set { _Info = value; }
        }

        /// <summary>
        /// 返回的数据
        /// </summary>
        public object Data { get; set; }

        #region 账户和云窗体使用的名称（同一个返回码）

        /// <summary>
        /// 成功的返回码，即成功
        /// </summary>
        public const int Success = 成功;

        /// <summary>
        /// 返回码，即Code
        /// </summary>
        public int Result
        {
            get { return _Code; }
            set { _Code = value; }
        }

        /// <summary>
        /// 返回码，即Code
        /// </summary>
        public int ReturnCode
        {
            get { return _Code; }
            set { _Code = value; }
        }

        /// <summary>
        /// 提示信息，即Info
        /// </summary>
        public string msg
        {
            get { return _Info; }
            set { _Info = value; }
        }

        /// <summary>
        /// 提示信息，即Info
        /// </summary>
        public string RetMsg
        {
            get { return _Info; }
            set { _Info = value; }
        }

        /// <summary>
        /// 错误信息，即Info
        /// </summary>
        public string ErrorMsg
        {
            get { return _Info; }
            set { _Info = value; }
        }

        /// <summary>
        /// 返回的数据，即Data
        /// </summary>
        public object DataObject
        {
            get { return Data; }
            set { Data = value; }
        }

        /// <summary>
        /// 返回的数据，即Data
        /// </summary>
        public object ReturnObject
        {
            get { return Data; }
            set { Data = value; }
        }

        /// <summary>
        /// 返回的数据，即Data，按其成员读取
        /// </summary>
        public dynamic Retdata
        {
            // Because the type is dynamic, member reads on Retdata are resolved at run time
            // against whatever object Data holds, so a misspelled member fails only when it is
            // read.
            get { return Data; }
            set { Data = value; }
        }

        /// <summary>
        /// 未知的结果（还没有执行）
        /// </summary>
        public static RetCode DoUnknown
        {
            // A new instance is built on every read, so changing one does not affect the next.
            // Code -1 marks a result that is not yet set.
            get { return new RetCode { Code = -1, Info = "未知的结果" }; }
        }

        /// <summary>
        /// 以返回码和信息结束，last为之前的结果（保留其数据）
        /// </summary>
        public static RetCode Do(int code, string msg, RetCode last)
        {
            // Only Data survives from last, while code, message and Info2 are new. Example: Do(-3,
            // failed, prev) with prev.Data holding a list returns code -3, message failed and the
            // same list. A null last gives null Data.
            return new RetCode { Code = code, Info = msg, Data = last?.Data };
        }

        /// <summary>
        /// 以异常结束，last为之前的结果（保留其数据）
        /// </summary>
        public static RetCode Do(Exception ex, RetCode last)
        {
            // The code is the -2 produced by RetCodes.Exception and the message is the exception's
            // Message; nothing else from the exception is kept.
            return Do(RetCodes.Exception(ex.Message).Code, ex.Message, last);
        }

        #endregion

        public bool IsSuccess()
        {
            // Success(null) is built only to read its code, 0. Any other value counts as failure,
            // including the positive 2 from SendEmailError.
            if (Code == RetCodes.Success(null).Code)
                return true;

            return false;
        }
    }

    /// <summary>
    /// Each field here is one public static instance that is not readonly. Changing a field's Code
    /// or Info, or reassigning the field, affects every later reader.
    /// </summary>
    public static class RetCodes
    {
        /// <summary>
        /// The Info texts here include HTML line breaks and markup, so they display as written only
        /// where HTML is rendered.
        /// </summary>
        public static RetCode NotLogin =  new RetCode() { Code = -101, Info = "错误码:-101,用户未登录!<br>如果登录了还有这个问题<br>"
            + "请联系QQ 10000000("+"服务器重启后需要重新登录"+")"};

        /// <summary>
        /// NeedLoginAndVip and NotLoginOrServiceRestart share code -1011, so a caller that checks
        /// only Code cannot tell them apart.
        /// </summary>
        public static RetCode NeedLoginAndVip = new RetCode() { Code = -1011, Info = "您无法匿名访问！请先登录！" };
        public static RetCode NotLoginOrServiceRestart = new RetCode() { Code = -1011, Info = "您无法访问共享仓库！请先登录！"
            +"登录后，再无法登录的情况下，<br>"
            +"或者无法访问共享仓库(经常性键入需要登录的功能)<br>"
            +"请联系 qq 10000000," + "服务器重启后需要重新登录" };

        public static RetCode HasTiChu = new RetCode() { Code = -102, Info = "您已被群主踢出!无法访问" };
        /// <summary>
        /// PasswordErrorMultiTimes and PwdError share code -100 and the same text.
        /// </summary>
        public static RetCode PasswordErrorMultiTimes = new RetCode() { Code = -100, Info = "密码错误" };
        public static RetCode PwdError = new RetCode() { Code = -100, Info = "密码错误" };
        public static RetCode ValidNotInput = new RetCode() { Code = -4, Info = "验证码未输入" };
        public static RetCode ValidError = new RetCode() { Code = -5, Info = "验证码错误" };
        public static RetCode SystemError = new RetCode() { Code = -6, Info = "系统异常，请联系QQ 10000000" };
        public static RetCode UserOrEmailNotInput = new RetCode() { Code = -7, Info = "请输入用户名或邮箱" };
        public static RetCode UserOrEmailError = new RetCode() { Code = -8, Info = "输入的用户名或邮箱无效" };
        public static RetCode EmailHasRegistor = new RetCode() { Code = -9, Info = "已经有人使用该用户名或邮箱<br>如果该账户是您本人的，请联系客户QQ,10000000" };
        public static RetCode EmailHasNotActive = new RetCode() { Code = -10, Info = "该账户已经注册，QQ群暂未验证！,验证流程：<br>点击Email完成激活->打开VIP群->上传截图给群主" };

        public static RetCode UserIsLock = new RetCode() { Code = -110, Info = "您的账户已经被锁定，请联系" +
            "<a onclick='bc_makephone();bc_showhidediv();' style='font-size:14px;color:blue;font-weight:bold;cursor:hand;' class='qqUrl'>10000000</a>" };

        public static RetCode NeedSupperVip = new RetCode() { Code = -11, Info = "您无法访问此功能，需要SUPPER_VIP用户" };
        public static RetCode NeedNormalVip = new RetCode() { Code = -12, Info = "您无法访问此功能，需要超级管理员或者查看QQ群信息" };
        public static RetCode DataError = new RetCode() { Code = -13, Info = "数据错误！" };
        public static RetCode NullError = new RetCode() { Code = -14, Info = "返回结果为空！" };
        public static RetCode YunIsOutSpace= new RetCode() { Code = -15, Info = "你的共享仓库已经达到2G的上限，已经没有多余的空间请联系管理员" };

        public static RetCode NotUploadTemplateError = new RetCode() { Code = -16, Info = "上传用户尚未投稿自己的模式！<br/>\r\n请先投稿！<br/>\r\n投稿方式请查看使用教程！" };
        public static RetCode NotUploadTemplateErrorTxLogin = new RetCode() { Code = -17, Info = "上传用户尚未投稿自己的模式！<br/>\r\n\r\n<label style='color:red;font-weight:bold;'>腾讯云镜像自助申请流程：</label><br/>\r\n\t<p>1.登录https://portal.example/apply</p>\r\n\t<p>2.快速安装，和投稿使用同一个账户登录</p>\r\n\t<p>3.点击“腾讯云镜像”，再点击“自助请求”,QQ群发送申请通知</p>\r\n<p style='color:red;'>4.群主15分钟内会完成登录，<br/>\r\n收到自动登录链接接后登录一次，并退出登录立即，即可使用！</p><br/>\r\n<lable style='color:red;font-weight:bold;'>提示：</lable><br/>\r\n<p>1.申请链接后自动间隔2分钟重试，期间不用重新登录.</p>\r\n<p>2.请求完成账户自动退出！</p>\r\n<p>3.退出即为生效状态 ，无需使用原账户确认否登录,因为账户无法访问原账户！</p>\r\n<p>4.代码无需修改，点击运行，上传即可!</p>\r\n<p>5.上传->投稿->键入内容<br/>\r\n使用完成只需要上传一次"+"代码上传之后by+autoby会失效" +
            "除非你自动安装投稿模块(默认上传失效)！<br/><br/>\r\n\r\n</p>" };


        /// <summary>
        /// 用 RetCodes.Success() 的好处是  便于以后修改
        /// </summary>
        /// <param name="msg"></param>
        /// <returns>Code = 0 </returns>
        public static RetCode Success(string msg)
        {
            // Appending an empty string turns a null msg into an empty Info, so Success results
            // never carry a null message.
            return new RetCode() { Code = RetCode.成功, Info = msg + "" };
        }
        public static RetCode SendEmailError(string msg)
        {
            // Like Success, this turns a null msg into an empty string.
            return new RetCode() { Code = 2, Info = msg + "" };
        }
        /// <param name="msg"></param>
        /// <returns>Code = -2 </returns>
        public static RetCode Exception(string msg)
        {
            // Exception and Error keep msg as passed, so a null stays null, unlike Success.
            return new RetCode() { Code = -2, Info = msg };
        }
        public static RetCode Error(string msg)
        {
            // Code -3 separates a plain error from the -2 used by Exception.
            return new RetCode() { Code = -3, Info = msg };
        }
    }


}
