using System.Collections.Generic;

namespace Ef
{
    /// <summary>
    /// 本地记录树的节点：记录和其下的节点
    /// </summary>
    public class EfEntityBase
    {
        public EfEntityBase(object entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// 记录
        /// </summary>
        public object Entity { get; }

        /// <summary>
        /// 下级节点
        /// </summary>
        public List<EfEntityBase> Children { get; } = new List<EfEntityBase>();
    }
}
