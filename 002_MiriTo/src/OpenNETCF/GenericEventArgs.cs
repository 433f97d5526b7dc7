using System;
using System.Diagnostics;

namespace OpenNETCF
{
    /// <summary>Generic EventArgs class</summary>
    public class GenericEventArgs<T> : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="GenericEventArgs&lt;T&gt;"/> class.</summary>
        /// <param name="value">The value.</param>
        [DebuggerStepThrough]
        public GenericEventArgs(T value)
        {
            // The setter is public, so any handler holding these args can replace Value before
            // later handlers read it.
            Value = value;
        }

        /// <summary>Specifies an instance of the value type <c>T</c></summary>
        public T Value { get; set; }
    }
}
