/*
 * One settings row, a name with its value kept as text, read and written by CacheConfig.
 */
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.Entities
{
    public class TableConfig : TableId
    {
        public string name { get; set; }
        public string value { get; set; }
    }
}
