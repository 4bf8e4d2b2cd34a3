/*
 * Abstract base for the power-group commands. Its constructors create the packet through
 * CommandBase and stamp it with the Power type and the byte value of the subclass's Commands
 * member. Both text builders put the recorder's connect string on the first base row, so they need
 * a recorder to be attached and the base to have produced at least one row.
 */
using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Command.SLICEDB
{
	abstract public class PowerCommands : CommandBase
	{
		/// <summary>
		/// The codes are the member values: Reserved is 0, QueryV1VoltageMV 1, SetSliceBusVoltageMV
		/// 6 and SetSliceBusInputCurrentOvercurrentCount 26.
		/// </summary>
		protected enum Commands
		{
			Reserved,
			QueryV1VoltageMV,
			QueryBatteryVoltageMV,
			QueryBatteryChargeCurrentMA,
			QuerySliceBusInputCurrentMA,
			QuerySliceBusVoltageMV,
			SetSliceBusVoltageMV,
			QueryMinimumV1MVForSliceBusEnable,
			SetMinimumV1MVForSliceBusEnable,
			QueryMinimumV1MVForBatteryChargeEnable,
			SetMinimumV1MVForBatteryChargeEnable,
			QueryDefaultSliceBusVoltageMV,
			SetDefaultSliceBusVoltageMV,
			QueryDelayBeforeSliceBusVoltageEnableMS,
			SetDelayBeforeSliceBusVoltageEnableMS,
			QueryDefaultLowV1SLICEBusInputVoltageMV,
			SetDefaultLowV1SLICEBusInputVoltageMV,
			QueryDefaultHighV1SLICEBusInputVoltageMV,
			SetDefaultHighV1SLICEBusInputVoltageMV,
			QueryBatteryVoltageOvervoltageLimitMV,
			SetBattteryVoltageOvervoltageLimitMV,
			QueryBatteryVoltageOvervoltageCount,
			SetBatteryVoltageOvervoltageCount,
			QuerySliceBusInputCurrentOvercurrentLimitMA,
			SetSliceBusInputCurrentOvercurrentLimitMA,
			QuerySliceBusInputCurrentOvercurrentCount,
			SetSliceBusInputCurrentOvercurrentCount,
			/// <summary>
			/// The explicit values continue the implicit order (27 to 30). Members added before them
			/// would collide with these numbers.
			/// </summary>
			QueryBatteryChargeCurrentOvercurrentLimitMA = 27,
			SetBatteryChargeCurrentOvercurrentLimitMA = 28,
			QueryBatteryChargeCurrentOvercurrentCount = 29,
			SetBatteryChargeCurrentOvercurrentCount = 30,
		}

		/// <summary>
		/// Read in the base constructor before the derived constructor body runs, so overrides
		/// return a fixed member.
		/// </summary>
		protected abstract Commands _Command { get; }

		protected PowerCommands(ICommunication sock)
			: base(sock)
		{
			command.Type = CommandPacket.CommandType.Power;
			command.SetCommand((byte)_Command, _Command.ToString());
		}

		protected PowerCommands(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			command.Type = CommandPacket.CommandType.Power;
			command.SetCommand((byte)_Command, _Command.ToString());
		}

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.CommandToString(ref lines);
			lines[0].Add(recorder.ConnectString);
		}

		/// <summary>
		/// Mirrors CommandToString, so the command and response tables carry the same connect
		/// string on their first row.
		/// </summary>
		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			lines[0].Add(recorder.ConnectString);
		}
	}
}
