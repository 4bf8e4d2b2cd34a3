// A stand-in for a SLICE DB unit, answering command packets in the same process; not the unit's
// firmware. It keeps what the commands set and answers what they query, so the library's own code
// can run without the device.
using System;
using System.Collections.Generic;
using RALMEDEX.DASLib.Command;
using RALMEDEX.DASLib.Command.SLICEDB;

namespace RALMEDEX.DASLib.Communication
{
	public class SliceDBStandIn : ICommunication
	{
		// The few command bytes that the stand-in treats apart from the generic rule.
		const byte WriteSet0Register = 0x02, WriteClear0Register = 0x03, WriteToggle0Register = 0x04, ReadDat0Register = 0x05;
		const byte QueryTime = 4, SetTime = 5, QueryProtocolVersion = 10;

		static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		readonly Dictionary<(CommandPacket.CommandType, byte), byte[]> values = new Dictionary<(CommandPacket.CommandType, byte), byte[]>();
		TimeSpan clockOffset;

		public int ProtocolVersion { get; set; } = 1;

		/// <summary>
		/// The lowest protocol version of each feature; a feature not in it needs version 0.
		/// </summary>
		public Dictionary<ProtocolLimited.Commands, int> MinProto { get; set; } = new Dictionary<ProtocolLimited.Commands, int>();

		public int GetMinProto(ProtocolLimited.Commands command)
		{
			return MinProto.TryGetValue(command, out int version) ? version : 0;
		}

		/// <summary>
		/// Presets the value that the unit reports for a query, as its parameter bytes.
		/// </summary>
		public void Preset(CommandPacket.CommandType group, byte command, byte[] value)
		{
			values[(group, command)] = value;
		}

		/// <summary>
		/// A command with a parameter is a setting, kept under the query just below its code; one
		/// without is a query, answered with what is kept under its code or refused.
		/// </summary>
		public byte[] Transfer(byte[] packet, int TimeoutMillisec)
		{
			CommandPacket request = new CommandPacket(packet);
			CommandPacket reply = new CommandPacket { Type = request.Type, SequenceNumber = request.SequenceNumber };
			reply.SetCommand(request.Command, null);
			CommandPacket.CommandType group = (CommandPacket.CommandType)request.Type;
			byte code = request.Command;

			if (group == CommandPacket.CommandType.Arm)
			{
				values[(group, code)] = request.Parameter;
			}
			else if (group == CommandPacket.CommandType.GPIO && code >= WriteSet0Register && code <= WriteToggle0Register)
			{
				values.TryGetValue((group, ReadDat0Register), out byte[] dat0);
				int value = dat0 == null ? 0 : dat0[0];
				int mask = request.Parameter[0];
				value = code == WriteSet0Register ? value | mask : code == WriteClear0Register ? value & ~mask : value ^ mask;
				values[(group, ReadDat0Register)] = new byte[] { (byte)value };
			}
			else if (request.Parameter.Length > 0)
			{
				if (group == CommandPacket.CommandType.Information && code == SetTime)
				{
					request.GetParameter(0, out uint seconds);
					request.GetParameter(4, out uint microseconds);
					clockOffset = Epoch.AddSeconds(seconds).AddTicks(microseconds * 10L) - DateTime.UtcNow;
				}
				values[(group, (byte)(code - 1))] = request.Parameter;
			}
			else if (group == CommandPacket.CommandType.Information && code == QueryTime)
			{
				TimeSpan now = DateTime.UtcNow + clockOffset - Epoch;
				reply.Parameter = new byte[8];
				reply.SetParameter(0, (uint)(now.Ticks / TimeSpan.TicksPerSecond));
				reply.SetParameter(4, (uint)(now.Ticks % TimeSpan.TicksPerSecond / 10));
			}
			else if (group == CommandPacket.CommandType.Information && code == QueryProtocolVersion)
			{
				reply.Parameter = new byte[] { (byte)ProtocolVersion };
			}
			else if (values.TryGetValue((group, code), out byte[] value))
			{
				reply.Parameter = value;
			}
			else
			{
				reply.Status = CommandPacketBase.CommandStatus.Refused;
			}
			return reply.ToBytes();
		}
	}
}
