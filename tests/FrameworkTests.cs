/*
 * Tests the shared packet and command machinery rather than any one command: packet bytes
 * round-tripping, sequence numbers, log rows, protocol-version gating and the reset of decoded
 * values on a refused reply. xUnit makes a new instance per test, so each test gets a new Wire
 * whose SliceDBStandIn starts with no kept values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALMEDEX.DASLib.Command;
using RALMEDEX.DASLib.Command.SLICEDB;
using RALMEDEX.DASLib.Communication;
using Xunit;

namespace RALMEDEX.DASLib.Tests
{
	public class FrameworkTests
	{
		readonly Wire wire = new Wire();

		[Fact]
		public void PacketKeepsGroupCommandSequenceNumberAndParameterThroughItsBytes()
		{
			CommandPacket packet = new CommandPacket { Type = CommandPacket.CommandType.Power, SequenceNumber = 0x1234, Parameter = new byte[] { 1, 2, 3 } };
			packet.SetCommand(6, "SetSliceBusVoltageMV");
			// The Name set above is not carried in the bytes; only the group, command byte,
			// sequence number, status and parameter come back.
			CommandPacket read = new CommandPacket(packet.ToBytes());
			Assert.Equal(CommandPacket.CommandType.Power, read.Type);
			Assert.Equal(6, read.Command);
			Assert.Equal(0x1234, read.SequenceNumber);
			Assert.Equal(new byte[] { 1, 2, 3 }, read.Parameter);
		}

		[Fact]
		public void EveryRunTakesANewSequenceNumberThatTheReplyCarries()
		{
			Arm arm = new Arm(wire);
			arm.Execute();
			ushort first = wire.Sent.SequenceNumber;
			// The reply copies the request's sequence number, and a second Execute draws a new
			// one.
			Assert.Equal(first, wire.Received.SequenceNumber);
			arm.Execute();
			Assert.NotEqual(first, wire.Sent.SequenceNumber);
			Assert.Equal(wire.Sent.SequenceNumber, wire.Received.SequenceNumber);
		}

		static List<List<string>> Rows(SliceCommandBase command, bool response)
		{
			List<List<string>> rows = new List<List<string>>();
			if (response)
			{
				command.ResponseToString(ref rows);
			}
			else
			{
				command.CommandToString(ref rows);
			}
			return rows;
		}

		[Fact]
		public void LogRowsNameTheRecorderAndTheValue()
		{
			Recorder recorder = new Recorder { SerialNumber = "SDB-0042", ConnectString = "stand-in" };
			wire.Unit.Preset(CommandPacket.CommandType.Power, 1, BitConverter.GetBytes(12000u));
			Arm arm = new Arm(wire) { recorder = recorder };
			SetSerialNumber serial = new SetSerialNumber(wire) { SerialNumber = "SDB-0042", recorder = recorder };
			SetIPAddress ip = new SetIPAddress(wire) { IPAddress = "127.0.0.2", recorder = recorder };
			QueryV1VoltageMV v1 = new QueryV1VoltageMV(wire) { recorder = recorder };
			arm.Execute();
			// This is checked before the other commands run, because wire.Sent changes with each
			// later Execute; the fourth cell is the recorder's serial number.
			Assert.Equal(new[] { "Arm", "arm_arm", wire.Sent.SequenceNumber.ToString(), "SDB-0042" }, Rows(arm, false)[0]);
			foreach (SliceCommandBase command in new SliceCommandBase[] { serial, ip, v1 })
			{
				command.Execute();
			}

			Assert.Equal(new[] { "Arm", "arm_arm", "Normal" }, Rows(arm, true)[0]);
			// Cell 2 is skipped because it holds the sequence number, which differs from run to
			// run.
			Assert.Equal(new[] { "Information", "SetSerialNumber", "SDB-0042" }, Rows(serial, false)[0].Where((cell, i) => i != 2));
			Assert.Equal("Serial Number: SDB-0042", Rows(serial, false)[1].Single());
			// Here the fourth cell is the recorder's ConnectString, as it is in the V1 reply row
			// below.
			Assert.Equal(new[] { "Network", "SetIPAddress", "stand-in" }, Rows(ip, false)[0].Where((cell, i) => i != 2));
			Assert.Equal("IP Address: 127.0.0.2", Rows(ip, false)[1].Single());
			Assert.Equal(new[] { "Power", "QueryV1VoltageMV", "Normal", "stand-in" }, Rows(v1, true)[0]);
			Assert.Equal("+V1 (mV): 12000", Rows(v1, true)[1].Single());
		}

		[Fact]
		public void CommandTooNewForTheUnitIsNotSent()
		{
			wire.Unit.MinProto[ProtocolLimited.Commands.StatusLED] = 2;
			Assert.Throws<NotSupportedException>(() => new SetStatusLED(wire) { Value = 4 }.Execute());
			// The unit is at protocol 1, below the required 2, so Execute throws before Transfer
			// and nothing is sent.
			Assert.Null(wire.Sent);
			wire.Unit.ProtocolVersion = 2;
			// Now the query goes out, but the unit refuses it because the setter above never
			// reached it.
			Assert.Equal(CommandPacketBase.CommandStatus.Refused, new QueryStatusLED(wire).Execute());
		}

		[Fact]
		public void RefusedReplyLeavesTheNeutralValueAndNotAnEarlierOne()
		{
			wire.Unit.Preset(CommandPacket.CommandType.Power, 1, BitConverter.GetBytes(12000u));
			wire.Unit.Preset(CommandPacket.CommandType.GPIO, 0x18, new byte[] { 1 });
			wire.Unit.Preset(CommandPacket.CommandType.Network, 1, new byte[] { (byte)'x', 0 });
			// Twenty-eight bytes of 1 decode as seven little-endian words of 0x01010101.
			wire.Unit.Preset(CommandPacket.CommandType.GPIO, 0x20, Enumerable.Repeat((byte)1, 28).ToArray());
			QueryV1VoltageMV number = new QueryV1VoltageMV(wire);
			QueryOMAPEventLow flag = new QueryOMAPEventLow(wire);
			QueryIPAddress text = new QueryIPAddress(wire);
			// QueryTime needs no preset, because the unit answers it from its own clock.
			QueryTime clock = new QueryTime(wire);
			QueryAllGPIO all = new QueryAllGPIO(wire);
			SliceCommandBase[] commands = { number, flag, text, clock, all };
			foreach (SliceCommandBase command in commands)
			{
				Assert.Equal(CommandPacketBase.CommandStatus.Normal, command.Execute());
			}
			Assert.Equal((12000u, true, "x"), (number.V1VoltageMV, flag.Value, text.IPAddress));
			Assert.NotEqual(new DateTime(1970, 1, 1), clock.CurrentTime);
			Assert.All(all.GPIOReg, word => Assert.Equal(0x01010101u, word));

			// Wire now forces Refused with an empty parameter on every reply, so each query must
			// reset its value rather than keep the one decoded above.
			wire.Refuse = true;
			foreach (SliceCommandBase command in commands)
			{
				Assert.Equal(CommandPacketBase.CommandStatus.Refused, command.Execute());
			}
			Assert.Equal((0u, false, ""), (number.V1VoltageMV, flag.Value, text.IPAddress));
			Assert.Equal(new DateTime(1970, 1, 1), clock.CurrentTime);
			Assert.Equal(new uint[7], all.GPIOReg);
		}
	}
}
