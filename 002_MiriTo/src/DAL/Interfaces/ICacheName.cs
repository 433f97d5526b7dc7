using System.Collections.Generic;

namespace MiriTo.DAL.Interfaces
{
    /// <summary>
    /// Group of property for Name/ID lookup.
    /// </summary>
    public interface ICacheName
    {
        /// <summary> Number of items </summary>
        int Count { get; }

        /// <summary> Enumerable of primary key in order </summary>
        IEnumerable<int> PrimaryKeys { get; }

        /// <summary> Convert string to primary key </summary>
        int GetPrimaryKey(string name);

        /// <summary> Get index for primary key </summary>
        int FindIndex(string name);

        /// <summary> Convert index to string </summary>
        string ItemName(int index);
        /// <summary> Check if item can be delete </summary>
        bool DeleteEnabled(int index);
        /// <summary> Delete ineractively by index </summary>
        void Delete(int index);

        /// <summary> Replace Cache and DB ! </summary>
        /// <returns>Primary key of inserted or update name</returns>
        int Insert(string name);
        /// <summary> Change name and replace Cache and DB ! </summary>
        /// <returns>Primary key of inserted or update name</returns>
        int Update(string oldName, string newName);

        /// <summary> Replace whole cache, muss be in correct order </summary>
        void Insert(string[] names);
    }
}
