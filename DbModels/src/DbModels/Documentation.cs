using System.Collections.Generic;

namespace DbModels
{
    /// <summary>
    /// 生成器保存的说明和参数
    /// </summary>
    public class Documentation
    {
        /// <summary>
        /// 按对话框标题保存的参数（JSON）
        /// </summary>
        public Dictionary<string, string> Params { get; set; } = new Dictionary<string, string>();
    }
}
