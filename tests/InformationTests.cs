/*
 * Covers the information-group commands: strings that are set and read back, version strings from
 * presets, the protocol version that the unit reports itself, and the clock.
 */
using System;
using System.Text;
using RALMEDEX.DASLib.Command;
using RALMEDEX.DASLib.Command.SLICEDB;
using Xunit;

namespace RALMEDEX.DASLib.Tests
{
	public class InformationTests
	{
		readonly Wire wire = new Wire();

		[Fact]
		public void SerialNumberGoesOutWithItsTerminatorAndComesBackWhole()
		{
			new SetSerialNumber(wire) { SerialNumber = "SDB-0042" }.Execute();
			// The string goes out with one 0 byte after its eight characters, nine bytes in all.
			Assert.Equal(Encoding.ASCII.GetBytes("SDB-0042\0"), wire.Sent.Parameter);
			QuerySerialNumber query = new QuerySerialNumber(wire);
			query.Execute();
			Assert.Equal("SDB-0042", query.SerialNumber);
		}

		[Fact]
		public void CalibrationDate()
		{
			// The day count travels as a string and comes back unchanged.
			new SetCalibrationDaysSince1970_01_01(wire) { CalibrationDaysSince1970_01_01 = "19000" }.Execute();
			QueryCalibrationDaysSince1970_01_01 query = new QueryCalibrationDaysSince1970_01_01(wire);
			query.Execute();
			Assert.Equal("19000", query.CalibrationDaysSince1970_01_01);
		}

		[Fact]
		public void Versions()
		{
			wire.Unit.Preset(CommandPacket.CommandType.Information, 3, Encoding.ASCII.GetBytes("2.4.1\0"));
			wire.Unit.Preset(CommandPacket.CommandType.Information, 8, Encoding.ASCII.GetBytes("5.10.0\0"));
			wire.Unit.Preset(CommandPacket.CommandType.Information, 9, Encoding.ASCII.GetBytes("1.7\0"));
			// The protocol version is not preset; the unit answers that query from
			// ProtocolVersion.
			wire.Unit.ProtocolVersion = 3;
			QueryFirmwareVersion firmware = new QueryFirmwareVersion(wire);
			QueryKernelVersion kernel = new QueryKernelVersion(wire);
			QueryMSPFirmwareVersion msp = new QueryMSPFirmwareVersion(wire);
			QueryProtocolVersion protocol = new QueryProtocolVersion(wire);
			firmware.Execute();
			kernel.Execute();
			msp.Execute();
			protocol.Execute();
			Assert.Equal("2.4.1", firmware.FirmwareVersion);
			Assert.Equal("5.10.0", kernel.KernelFirmwareVersion);
			Assert.Equal("1.7", msp.MSPFirmwareVersion);
			Assert.Equal(3, protocol.ProtocolVersion);
		}

		[Fact]
		public void ClockKeepsTheTimeSetAndDropsWhatIsBelowAMillisecond()
		{
			DateTime set = new DateTime(2030, 5, 6, 7, 8, 9, 123);
			new SetTime(wire) { CurrentTime = set }.Execute();
			QueryTime query = new QueryTime(wire);
			query.Execute();
			// The window is five seconds wide because the unit keeps the set time as an offset
			// from its own clock, which moves on between the two calls.
			Assert.InRange(query.CurrentTime, set, set.AddSeconds(5));
			// The reply's microsecond field is taken from the running clock, so this checks that
			// QueryTime drops the part below a millisecond.
			Assert.Equal(0, query.CurrentTime.Ticks % TimeSpan.TicksPerMillisecond);
		}

		[Fact]
		public void SetTimeSendsWholeSecondsAndTheRoundedMicroseconds()
		{
			// A tick is 100 ns, so 100000016 ticks are 10 s plus 16 ticks, or 1.6 µs, which rounds
			// to 2 µs.
			new SetTime(wire) { CurrentTime = new DateTime(1970, 1, 1).AddTicks(100000016) }.Execute();
			wire.Sent.GetParameter(0, out uint seconds);
			wire.Sent.GetParameter(4, out uint microseconds);
			Assert.Equal((10u, 2u), (seconds, microseconds));
		}

		[Fact]
		public void WebAndSshAccess()
		{
			new SetHttpEnable(wire) { HttpEnable = "1" }.Execute();
			new SetSshEnable(wire) { HttpEnable = "0" }.Execute();
			QueryHttpEnable http = new QueryHttpEnable(wire);
			QuerySshEnable ssh = new QuerySshEnable(wire);
			http.Execute();
			ssh.Execute();
			Assert.Equal("1", http.HttpEnable);
			Assert.Equal("0", ssh.SshEnable);
		}
	}
}
