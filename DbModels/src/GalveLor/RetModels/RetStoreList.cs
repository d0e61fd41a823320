/*
 * Holds one page of shared projects together with TotalNum and PageSize.
 */
using System.Collections.Generic;
using GalveLor.Entity;

namespace GalveLor.RetModels
{
    public class RetStoreList
    {
        public List<SharesEntity> LisSharesEntitys { get; set; }

        public int TotalNum { get; set; }

        public int PageSize { get; set; }

    }
}
