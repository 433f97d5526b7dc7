/*
 * Process-wide flag that starts false, is raised by Set, cleared by Reset, and read through
 * Modified.
 */
namespace MiriTo.Shell.BusinessObjects
{
	static class DiagnosisChangedFlag
	{
        static DiagnosisChangedFlag()
        {
            Modified = false;
        }

		public static bool Modified { get; private set; }

		public static void Set()
		{
			Modified = true;
		}

		public static void Reset()
		{
			Modified = false;
		}
	}
}
