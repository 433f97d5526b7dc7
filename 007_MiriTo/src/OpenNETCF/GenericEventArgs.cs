/*
 * Event data carrying one value of any type, readable and replaceable by handlers.
 */
using System;
using System.Diagnostics;

namespace OpenNETCF
{
	public class GenericEventArgs<T> : EventArgs
	{
		[DebuggerStepThrough]
		public GenericEventArgs(T value)
		{
			Value = value;
		}

		public T Value { get; set; }
	}
}
