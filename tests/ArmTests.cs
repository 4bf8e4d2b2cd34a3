/*
 * Checks that each arm-group command goes out as the expected command byte and parameter, with
 * Wire capturing the last packet sent. Plain runs send an empty parameter, and settings carry
 * their value encoded in it.
 */
using System;
using RALMEDEX.DASLib.Command;
using RALMEDEX.DASLib.Command.SLICEDB;
using Xunit;

namespace RALMEDEX.DASLib.Tests
{
	public class ArmTests
	{
		readonly Wire wire = new Wire();

		void AssertSent(byte command, byte[] parameter)
		{
			Assert.Equal(CommandPacket.CommandType.Arm, wire.Sent.Type);
			Assert.Equal(command, wire.Sent.Command);
			Assert.Equal(parameter, wire.Sent.Parameter);
		}

		[Fact]
		public void ArmAndDisarm()
		{
			Assert.Equal(CommandPacketBase.CommandStatus.Normal, new Arm(wire).Execute());
			AssertSent(1, new byte[0]);
			Assert.Equal(CommandPacketBase.CommandStatus.Normal, new Disarm(wire).Execute());
			AssertSent(2, new byte[0]);
		}

		[Fact]
		public void SwitchFaultCheckingOnAndOff()
		{
			Assert.Equal(CommandPacketBase.CommandStatus.Normal, new EnableFaultChecking(wire).Execute());
			AssertSent(3, new byte[0]);
			Assert.Equal(CommandPacketBase.CommandStatus.Normal, new DisableFaultChecking(wire).Execute());
			AssertSent(4, new byte[0]);
		}

		[Fact]
		public void SetUpRecording()
		{
			new SetRecordingMode(wire) { Value = 3 }.Execute();
			AssertSent(7, new byte[] { 3 });
			new SetPostTriggerSec(wire) { Value = 2.5f }.Execute();
			// The float goes out as its four BitConverter bytes, in machine order, which matches
			// the little-endian parameter on little-endian hosts.
			AssertSent(9, BitConverter.GetBytes(2.5f));
			new SetONOverride(wire) { Value = true }.Execute();
			AssertSent(11, new byte[] { 1 });
		}
	}
}
