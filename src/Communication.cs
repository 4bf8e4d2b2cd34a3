namespace RALMEDEX.DASLib.Communication
{
	/// <summary>
	/// Features that only newer protocol versions of a unit offer. Each connection keeps the lowest
	/// version that has each one.
	/// </summary>
	public static class ProtocolLimited
	{
		public enum Commands
		{
			Arm,
			ArmEnableDisableFaultChecking,
			DatarecorderArmOnOverride,
			GPIO,
			StatusLED,
			SLICEPowerHubCommands
		}
	}

	/// <summary>
	/// The connection to one unit that every command is given.
	/// </summary>
	public interface ICommunication
	{
		/// <summary>
		/// The lowest protocol version that has the feature.
		/// </summary>
		int GetMinProto(ProtocolLimited.Commands command);

		/// <summary>
		/// The connected unit's protocol version.
		/// </summary>
		int ProtocolVersion { get; }

		/// <summary>
		/// Sends one command packet and returns the unit's reply packet. Throws a TimeoutException
		/// when no reply comes in time.
		/// </summary>
		byte[] Transfer(byte[] packet, int TimeoutMillisec);
	}
}
