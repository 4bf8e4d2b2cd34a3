/*
 * Exercises the GPIO-group commands against Wire's SliceDBStandIn. Presets supply the register
 * contents that the queries read, and each write is checked by reading it back. Writes to register
 * 0 by set, clear and toggle go through the unit's bit-mask rule rather than being kept as sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALMEDEX.DASLib.Command;
using RALMEDEX.DASLib.Command.SLICEDB;
using Xunit;

namespace RALMEDEX.DASLib.Tests
{
	public class GPIOTests
	{
		readonly Wire wire = new Wire();

		/// <summary>
		/// Keeps value as the GPIO reply parameter for command, so a later query with that code
		/// gets it back.
		/// </summary>
		void Preset(byte command, params byte[] value)
		{
			wire.Unit.Preset(CommandPacket.CommandType.GPIO, command, value);
		}

		/// <summary>
		/// Runs a fresh read of register 0 and returns its decoded byte; the set, clear and toggle
		/// checks depend on it.
		/// </summary>
		byte ReadDat0()
		{
			ReadDat0Register read = new ReadDat0Register(wire);
			read.Execute();
			return read.Value;
		}

		[Fact]
		public void ReadTheRegisters()
		{
			Preset(0x01, 0x15);
			// 0x05 is the code the unit keeps register 0 under, which is also the value its set,
			// clear and toggle rule updates.
			Preset(0x05, 0x83);
			Preset(0x0a, 0x05);
			ReadInputRegister input = new ReadInputRegister(wire);
			ReadDat1Register dat1 = new ReadDat1Register(wire);
			input.Execute();
			dat1.Execute();
			Assert.Equal(0x15, input.InputRegister);
			Assert.Equal(0x83, ReadDat0());
			Assert.Equal(0x05, dat1.Value);
		}

		[Fact]
		public void WriteTheDatRegisters()
		{
			// Each write is kept one code below its own, where the matching read finds it.
			new WriteDat0Register(wire) { Value = 0x83 }.Execute();
			new WriteDat1Register(wire) { Value = 0x05 }.Execute();
			ReadDat1Register dat1 = new ReadDat1Register(wire);
			dat1.Execute();
			Assert.Equal(0x83, ReadDat0());
			Assert.Equal(0x05, dat1.Value);
		}

		[Fact]
		public void SetClearAndToggleBitsOfRegister0()
		{
			new WriteDat0Register(wire) { Value = 0x81 }.Execute();
			new WriteSet0Register(wire) { Value = 0x02 }.Execute();
			// 0x81 with bit 0x02 set gives 0x83.
			Assert.Equal(0x83, ReadDat0());
			new WriteClear0Register(wire) { Value = 0x01 }.Execute();
			// 0x83 with bit 0x01 cleared gives 0x82.
			Assert.Equal(0x82, ReadDat0());
			new WriteToggle0Register(wire) { Value = 0x84 }.Execute();
			// 0x82 XOR 0x84 flips bits 0x80 and 0x04, giving 0x06.
			Assert.Equal(0x06, ReadDat0());
		}

		[Fact]
		public void StatusLight()
		{
			new SetStatusLED(wire) { Value = 4 }.Execute();
			QueryStatusLED query = new QueryStatusLED(wire);
			query.Execute();
			Assert.Equal(4, query.Value);
		}

		[Fact]
		public void WatchTheOMAPLines()
		{
			Preset(0x14, 1);
			Preset(0x15, 0);
			Preset(0x16, 2);
			Preset(0x17, 1);
			QueryOMAPEventMon eventMon = new QueryOMAPEventMon(wire);
			QueryOMAPExtStatMon extStat = new QueryOMAPExtStatMon(wire);
			QueryOMAPnStartMon nStart = new QueryOMAPnStartMon(wire);
			QueryOMAPnStatusMon nStatus = new QueryOMAPnStatusMon(wire);
			eventMon.Execute();
			extStat.Execute();
			nStart.Execute();
			nStatus.Execute();
			// The preset 2 also reads as true, so any nonzero byte counts as set.
			Assert.Equal(new[] { true, false, true, true }, new[] { eventMon.Value, extStat.Value, nStart.Value, nStatus.Value });
		}

		[Fact]
		public void TieOrUntieTheOMAPLines()
		{
			new SetOMAPEventLow(wire) { Value = true }.Execute();
			new SetOMAPStartLow(wire) { Value = true }.Execute();
			new SetOMAPStatusLow(wire) { Value = true }.Execute();
			new SetOMAPRecStatExt(wire) { Value = true }.Execute();
			QueryOMAPEventLow eventLow = new QueryOMAPEventLow(wire);
			QueryOMAPStartLow startLow = new QueryOMAPStartLow(wire);
			QueryOMAPStatusLow statusLow = new QueryOMAPStatusLow(wire);
			QueryOMAPRecStatExt recStatExt = new QueryOMAPRecStatExt(wire);
			eventLow.Execute();
			startLow.Execute();
			statusLow.Execute();
			recStatExt.Execute();
			Assert.Equal(new[] { true, true, true, true }, new[] { eventLow.Value, startLow.Value, statusLow.Value, recStatExt.Value });
		}

		[Fact]
		public void ReadEveryRegisterAtOnce()
		{
			uint[] words = { 1, 2, 0x100, 0x10000, 0x1000000, 0xdeadbeef, 7 };
			// Seven words become 28 bytes, each word in BitConverter's machine order, which is
			// little-endian on little-endian hosts.
			Preset(0x20, words.SelectMany(BitConverter.GetBytes).ToArray());
			QueryAllGPIO query = new QueryAllGPIO(wire);
			query.Execute();
			Assert.Equal(words, query.GPIOReg);
			List<List<string>> rows = new List<List<string>>();
			query.ResponseToString(ref rows);
			// The last row lists the words in decimal, so 0x100 appears as 256.
			Assert.Equal("GPIO registers: 1, 2, 256, 65536, 16777216, 3735928559, 7", rows.Last().Single());
		}
	}
}
