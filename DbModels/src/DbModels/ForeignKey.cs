/*
 * Describes a column's foreign-key reference: the referenced table, referenced column and schema,
 * the constraint name, and a manual flag. FieldInfo keeps one in its ForeignKey property. The
 * class derives from BindBase, and its members carry grid and completion attributes. IsForeignKey
 * is a completion-tagged method that returns true for every instance.
 */
namespace DbModels
{
    public class ForeignKey : LYPUtils.Common.BindBase
    {
        /// <summary>
        /// The property keeps this spelling, so callers must use ReferencedTableVame as written.
        /// </summary>
        private string _ReferencedTableVame;
        /// <summary>
        ///     外键参考表
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "外键参考表")]
        [LYPUtils.DataGridText(HeaderName = "外键参考表", ElementStyle = "dgTextCenter")]
        public string ReferencedTableVame
        {
            get { return this._ReferencedTableVame; }

            set { this._ReferencedTableVame = value; }
        }


        /// <summary>
        /// This is the column referred to in the other table, as the grid header and completion
        /// description label it, not the column that owns the key.
        /// </summary>
        private string _ColName;
        /// <summary>
        ///     列名
        /// </summary>
        [LYPUtils.DataGridText(HeaderName = "外键参考字段", ElementStyle = "dgTextCenter")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "外键参考字段")]
        public string ColName
        {
            get { return this._ColName; }
            set { this._ColName = value; }
        }

        /// <summary>
        /// 外键约束名
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "外键约束名")]
        public string ID { get; set; }

        /// <summary>
        /// 外键参考表的模式名（数据库）
        /// </summary>
        [Complation(CompletionFieldTypes.PROPERTY, Description = "外键参考表的模式名")]
        public string SchemaName { get; set; }

        /// <summary>
        /// Starts true for every new instance until it is set otherwise.
        /// </summary>
        private bool _IsNotManual = true;
        [LYPUtils.DataGridText(HeaderName = "是否手动指定", ElementStyle = "dgTextCenter")]
        [Complation(CompletionFieldTypes.PROPERTY, Description = "是否手动指定")]
        public bool IsNotManual
        {
            get { return this._IsNotManual; }
            set { this._IsNotManual = value; }
        }

        /// <summary>
        /// 是不是外键
        /// </summary>
        /// <returns></returns>
        [Complation(CompletionFieldTypes.METHOD, Description = "是不是外键")]
        public bool IsForeignKey() { return true; }
    }
}
