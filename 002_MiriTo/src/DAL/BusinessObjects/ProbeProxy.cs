/*
 * Forwards probe inserts and deletes to an IDataStore and sets PgaCsvModified to true after each
 * one. The flag starts true, and only callers can clear it through its public setter.
 */
using MiriTo.Common;
using MiriTo.DAL.Entities;
using MiriTo.DAL.Interfaces;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.DAL.BusinessObjects
{
    public class ProbeProxy
    {
        protected readonly IDataStore Store;
        public bool PgaCsvModified { get; set; }

        public ProbeProxy(IDataStore store)
        {
            this.Store = store;
            this.PgaCsvModified = true;
        }

        public void Insert(TableProbe table)
        {            
            this.Store.Insert(table);
            this.PgaCsvModified = true;
        }

        public void Delete(int id)
        {
            this.Store.ProbeDelete(id);
            this.Store.FilterProbeDelete(id);
            this.PgaCsvModified = true;
        }
    }
}
