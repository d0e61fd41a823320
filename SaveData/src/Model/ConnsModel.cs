/*
 * Holds one FILE_SAVES row, with property names equal to its columns so DbCommon.ToModel can fill
 * them by reflection. Id is not a column of its own but a numeric view of Uid.
 */
using System;

namespace SaveData.Model
{
    /// <summary>
    /// 实体类：FILE_SAVES
    /// </summary>
    public class ConnsModel
    {
        private string _Uid;
        private string _Conn;

        /// <summary>
        /// 主键UUID
        /// </summary>
        public string Uid
        {
            set { _Uid = value; }
            get { return _Uid; }
        }
        /// <summary>
        /// 连接信息，这是用来在连接的时候使用的，通过这个里面的一些数据，来初始化连接
        /// 反序列化为对象存储
        /// </summary>
        public string Conn
        {
            set { _Conn = value; }
            get { return _Conn; }
        }
        /// <summary>
        /// 数字编号，保存在Uid中，0表示还没有保存
        /// </summary>
        public int Id
        {
            set { _Uid = value.ToString(); }
            // Setting Id replaces Uid with its decimal text, so 5 gives "5". Reading parses Uid
            // back, and a non-numeric Uid gives 0.
            get { int id; int.TryParse(_Uid, out id); return id; }
        }
        /// <summary>
        /// 保存内容的类型名
        /// </summary>
        public string BaseData { get; set; }
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime AddTime { get; set; }
    }

}
