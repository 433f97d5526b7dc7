using System.Collections.Generic;

using MiriTo.DAL.BusinessObjects;
using MiriTo.DAL.Dto;
using MiriTo.DAL.Entities;

namespace MiriTo.DAL.Interfaces
{
    /// <summary>
    /// Interface for data access layer.
    /// </summary>
    public interface IDataStore
    {
        #region Generic Table Field

        /// <summary>
        /// Retrieve the number of rows that a TableX managed by the DAL has.
        /// </summary>
        int RowCount<T>() where T : new();
        /// <summary>
        /// Retrieve all of the rows that a TableX managed by the DAL has.
        ///
        /// Note: All TX_Field are marked as indexed,
        /// if change required then modify ConnexionMgr.cs.
        /// </summary>
        IEnumerable<T> Select<T>() where T : new();
        /// <summary>
        /// Item type decides the target table; passing an object not mapped to a table fails at run
        /// time.
        /// </summary>
        void Insert(object item);
        void Update(object item);
        void Delete(object item);

        #endregion

        #region Probe and Point

        /// <summary>
        /// Retrieve a list of point(s) for the specified probe path (sort by:site).
        /// </summary>
        /// <param name="path">The probe sgc path to retrieve points for.</param>
        /// <returns>A list of points.</returns>
        IEnumerable<TablePoint> SelectPoints(string path);
        /// <summary>
        /// Retrieve a list of point(s) for the specified probe (sort by:site).
        /// </summary>
        /// <param name="probe_id">The probe ID point(s) belong to.</param>
        /// <returns>A list of points.</returns>
        IEnumerable<TablePoint> SelectPoints(int probe_id);
        /// <summary>
        /// Retrieve a list of point(s) for the specified probe ID and path (sort by:site).
        /// </summary>
        /// <param name="probe_id">The probe ID point(s) belong to.</param>
        /// <param name="path">The probe sgc path to retrieve points for.</param>
        /// <returns>A list of points.</returns>
        IEnumerable<TablePoint> SelectPoints(int probe_id, string path);
        /// <summary>
        /// Retrieve a list of point(s) for the specified probe (sort by:site).
        /// </summary>
        /// <param name="probe_id">The probe ID point(s) belong to.</param>
        /// <param name="pathArray">The probe sgc paths to retrieve points for.</param>
        /// <returns>A list of points.</returns>
        IEnumerable<TablePoint> SelectPoints(int probe_id, string[] pathArray);
        /// <summary>
        /// Retrieve a list of point(s) for the specified probe ID by point name (sort by:site).
        /// </summary>
        /// <param name="probe_id">The probe ID point(s) belong to.</param>
        /// <param name="name">Point name begins with.</param>
        /// <returns>A list of points.</returns>
        IEnumerable<TablePoint> SelectPointsByName(int probe_id, string name);

        /// <summary>
        /// Return probes of the self-test and hydrogen-calibration kinds.
        /// </summary>
        IEnumerable<TableProbe> SelectSelfTest();
        IEnumerable<TableProbe> SelectHydrCalibr();

        /// <summary>
        /// Deletes the oldest realign probes beyond maxProbes, keeping at most that many.
        /// </summary>
        void DeleteOldestSGCRealign(int maxProbes);

        /// <summary>
        /// Replace gas point(s) in the specified probe.
        /// </summary>
        void UpdateSGCRealignment(int probeId, IEnumerable<TablePoint> points);

        /// <summary>
        /// Delete a specified probe with his point(s).
        /// </summary>
        /// <param name="id">The probe to delete.</param>
        void ProbeDelete(int id);
        /// <summary>
        /// Load one probe by ID, or the most recently stored one.
        /// </summary>
        TableProbe ProbeSelect(int id);
        TableProbe ProbeSelectLast();

        /// <summary>
        /// Determines if any of the probes is linked with given asset ID.
        /// </summary>
        bool AnyProbeWithAsset(int asset_id);
        /// <summary>
        /// Coupled with individual point time stamp.
        /// </summary>
        bool AnyProbeWithTimestamp(System.DateTime timestamp);

        /// <summary>
        /// Select filter object by name.
        /// </summary>
        ProbeFilter FilterGet(string name);
        /// <summary>
        /// Delete filter object by name.
        /// </summary>
        void FilterDrop(string name);
        /// <summary>
        /// Set filter name, result will be stored to temp filter table.
        /// </summary>
        void FilterApply(string name);
        /// <summary>
        /// Find total items from temp filter table.
        /// </summary>
        int FilterCountItems(string name);
        /// <summary>
        /// Select temp filter table.
        /// </summary>
        IEnumerable<TableProbe> FilterGetItems(string name, int index, int count);
        /// <summary>
        /// Delete from temp filter table.
        /// </summary>
        void FilterProbeDelete(int id);

        /// <summary>
        /// Used for DataTransfer.cs
        /// </summary>
        /// <param name="startId">Get items equal or bigger than startId.</param>
        /// <param name="limit">Limit query items each time.</param>
        IEnumerable<TableAssetDto> SelectAssetPageDto(int startId, int limit);
        /// <summary>
        /// Used for DataTransfer.cs
        /// </summary>
        void SelectProbePage(System.DateTime timestamp, int limit, out IList<TableProbeAssetDto> probes, out IList<TablePoint> points);
        /// <summary>
        /// Used for DataTransfer.cs
        /// </summary>
        void SelectProbePage(System.DateTime timestamp, int limit, out IList<TableProbeDto> probes, out IList<TablePoint> points);

        /// <summary>
        /// Close connection and reset value for possible DB write access for software update.
        /// </summary>
        void DoneWithConnection();
        
        #endregion
    }
}
