namespace RALMEDEX.DASLib
{
	/// <summary>
	/// The unit that the log rows name.
	/// </summary>
	public class Recorder
	{
		public string SerialNumber { get; set; }

		public string ConnectString { get; set; }
	}
}
