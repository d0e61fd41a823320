using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DbModels.PLModel;

namespace CodeGeneration
{
    /// <summary>
    /// 生成方案的保存服务
    /// </summary>
    public class DealconfigService
    {
        static readonly DealconfigService _Instance = new DealconfigService();

        /// <summary>
        /// 要保存的方案
        /// </summary>
        public ModelHelper.DealconfigModel Model { get; } = new ModelHelper.DealconfigModel();

        /// <summary>
        /// 方案保存服务，回调得到要保存的方案（DealconfigModel）
        /// </summary>
        public static DealconfigService GetSingleTon(Action<object> callback)
        {
            callback(_Instance.Model);
            return _Instance;
        }

        /// <summary>
        /// isSave 时把加入的方案保存到各自的方案列表，之后清空
        /// </summary>
        public Task UpdateDealconfigAsync(bool isSave)
        {
            if (isSave)
            {
                Model.PlCreModels.ForEach(p => p.Save());
            }
            Model.PlCreModels.Clear();
            return Task.CompletedTask;
        }

        public static class ModelHelper
        {
            /// <summary>
            /// 要保存的方案
            /// </summary>
            public class DealconfigModel
            {
                public List<PlCreModel> PlCreModels { get; } = new List<PlCreModel>();
            }
        }
    }
}
