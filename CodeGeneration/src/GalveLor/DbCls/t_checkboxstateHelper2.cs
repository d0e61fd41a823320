using GalveLor.Entity;

namespace GalveLor.DbCls
{
    /// <summary>
    /// 下载记录的勾选状态
    /// </summary>
    public static class t_checkboxstateHelper2
    {
        /// <summary>
        /// 保存下载记录id（上级parentId）的勾选状态
        /// </summary>
        public static void saveCheckBoxsate(bool checkboxState, int id, int parentId)
        {
            var list = SharesDownloads.Load();
            foreach (var item in list.FindAll(x => x.Id == id))
            {
                item.CheckboxState = checkboxState;
                item.Parentnodeid = parentId;
            }
            SharesDownloads.Save(list);
        }
    }
}
