namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Two values kept together, such as a point of a plot or a caution and warning limit.
    /// </summary>
    public class Pair<T1, T2>
    {
        public Pair(T1 x, T2 y)
        {
            X = x;
            Y = y;
        }

        public T1 X { get; private set; }
        public T2 Y { get; private set; }
    }
}
