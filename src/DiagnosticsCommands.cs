/*
 * Abstract base for diagnostics commands. Its constructors create the packet through CommandBase
 * and then mark it with the Diagnostics type, which is 1 in CommandPacket.CommandType.
 */
using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Command.SLICEDB
{
	using System;

	public abstract class DiagnosticsCommands : CommandBase
	{
		protected enum Commands
		{
			Reserved,
			QueryOffset,
			SetOffset,
			QueryMultiplier,
			SetMultiplier
		};

		public enum Measurements
		{
			V1,
			BatteryVoltage,
			BatteryChargeCurrent,
			SliceBusCurrent,
			SliceBusVoltage
		}

		protected DiagnosticsCommands(ICommunication sock)
			:base(sock)
		{
			command.Type = CommandPacket.CommandType.Diagnostics;
		}

		protected DiagnosticsCommands(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			command.Type = CommandPacket.CommandType.Diagnostics;
		}
	}
}
