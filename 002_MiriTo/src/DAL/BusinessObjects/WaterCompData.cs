namespace MiriTo.DAL.BusinessObjects
{
    /// <summary>
    /// Represent the tables in the DB.
    /// </summary>
    public struct WaterCompData
    {
        public float acetylene;
        public float water;
    }
}
