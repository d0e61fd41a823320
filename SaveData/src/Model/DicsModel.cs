/*
 * Holds one FILE_SHOUDCC row as plain fields behind properties named like the table's columns.
 * That naming lets DbCommon.ToModel fill a model from a query and lets DicsDAL bind each property
 * as the parameter of the same name.
 */
namespace SaveData.Model
{
    /// <summary>
    /// 实体类：进度保存修改表FILE_SHOUDCC
    /// 进度保存修改表对应的实体，进度保存都围绕这个，不过单独分为了两个表，一个保存上传，一个保存下载
    /// 存储进度信息，可以用来续传，也可以用来展示
    /// 以及断开连接的时候修改
    /// </summary>
    public class DicsModel
    {
        private int _Id;
        private string _ConnsUid;
        private string _SaveName;
        private string _SaveContent;
        private string _Data1;
        private string _Data2;
        private string _Remark;
        /// <summary>
        /// ID
        /// </summary>
        public int Id
        {
            // DicsDAL.Add overwrites this with the next free Id, and Update and Delete use it as
            // their match key.
            set { _Id = value; }
            get { return _Id; }
        }
        /// <summary>
        /// 连接UID，用来表示这个连接
        /// </summary>
        public string ConnsUid
        {
            // Together with SaveName, this is the match key of the UpdateOrAddByConnUid methods;
            // DeleteByConnUid uses it alone.
            set { _ConnsUid = value; }
            get { return _ConnsUid; }
        }
        /// <summary>
        /// 保存名字，这个是用户保存的名字，可以用来取查询某个文件，通过名字查询
        /// </summary>
        public string SaveName
        {
            set { _SaveName = value; }
            get { return _SaveName; }
        }
        /// <summary>
        /// 保存内容，一般保存的是一个json对象，具体内容看调用的时候自定义
        /// </summary>
        public string SaveContent
        {
            set { _SaveContent = value; }
            get { return _SaveContent; }
        }
        /// <summary>
        /// 数据1，一般用来进行设置过滤条件，比如进度保存，1表示这个条目是文件，0表示这个条目是文件夹
        /// </summary>
        public string Data1
        {
            // A third match key, compared as text, in UpdateOrAddByConnUidAndSaveNameAndData1 and
            // DeleteBySaveNameAndConnsUidAndData1.
            set { _Data1 = value; }
            get { return _Data1; }
        }
        /// <summary>
        /// 数据2，一般用来进行设置过滤条件
        /// </summary>
        public string Data2
        {
            set { _Data2 = value; }
            get { return _Data2; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set { _Remark = value; }
            get { return _Remark; }
        }
    }
}
