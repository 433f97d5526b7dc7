/*
 * One stored acetylene/water reading pair, buffered by CacheCompData.
 */
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.Entities
{
    public class TableCompData : TableId
    {
        public float acetylene { get; set; }
        public float water { get; set; }
    }
}
