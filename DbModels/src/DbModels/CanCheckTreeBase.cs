/*
 * Gives a tree node a checked flag that raises a change notification on every set and is shown as
 * a data grid checkbox column. It also adds ItemSource for child selectable nodes, which is empty
 * unless a subclass overrides it.
 */
using System.ComponentModel.DataAnnotations;

namespace DbModels
{
    using LYPUtils.Common;
    using LYPUtils;

    /// <summary>
    /// Tree node that adds a selectable checkbox column.
    /// </summary>
    public abstract class CanCheckTreeBase : TreeBase
    {
        private bool _IsChecked;

        public CanCheckTreeBase()
        {
        }

        [DataGridChecked(HeaderName = "选择", ElementStyle = "stDataGridCheckbox")]
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                Raise("IsChecked");
            }
        }

        /// <summary>
        /// 下级可选节点，没有时为空
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public virtual System.Collections.Generic.IEnumerable<CanCheckTreeBase> ItemSource
        {
            // A new empty array is returned on each read, so callers get an empty sequence rather
            // than null.
            get { return new CanCheckTreeBase[0]; }
        }
    }
}
