/*
 * Holds one float value tagged by a Path and a Name. BrowseName joins them with a bar, so Path
 * meas, Name t_min and Value 2.5 print as meas|t_min|2.5, with the number in current-culture
 * format.
 */
namespace MiriTo.Common.BusinessObjects
{
    public class Point
    {
        public string Path { get; set; }
        public string Name { get; set; }
        public float Value { get; set; }

        public string BrowseName
        {
            get { return string.Format("{0}|{1}", Path, Name); }
        }

        public override string ToString()
        {
            return string.Format("{0}|{1}", BrowseName, Value);
        }
    }
}
