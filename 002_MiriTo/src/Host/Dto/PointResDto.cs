namespace MiriTo.Host.Dto
{
	/// <summary>
	/// A point that is used for probe results
	/// </summary>
	public class PointResDto : PointDto
	{
		/// <summary>
		/// Path is reused to carry the abbreviation, so Abbr and Path always hold the same value.
		/// </summary>
		public string Abbr
		{
			get { return Path; }   set { Path = value; }
		}

	}
}
