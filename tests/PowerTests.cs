/*
 * Covers the power-group commands: readings taken from presets, values set and read back, and a
 * check on the group's non-public command-byte enum. Readings decode as uint values from four-byte
 * parameters.
 */
using System;
using System.Linq;
using System.Reflection;
using RALMEDEX.DASLib.Command;
using RALMEDEX.DASLib.Command.SLICEDB;
using Xunit;

namespace RALMEDEX.DASLib.Tests
{
	public class PowerTests
	{
		readonly Wire wire = new Wire();

		[Fact]
		public void PowerReadings()
		{
			// Codes 1 to 4 carry the four readings, each a uint from BitConverter, which is
			// little-endian on little-endian hosts.
			wire.Unit.Preset(CommandPacket.CommandType.Power, 1, BitConverter.GetBytes(12000u));
			wire.Unit.Preset(CommandPacket.CommandType.Power, 2, BitConverter.GetBytes(8400u));
			wire.Unit.Preset(CommandPacket.CommandType.Power, 3, BitConverter.GetBytes(350u));
			wire.Unit.Preset(CommandPacket.CommandType.Power, 4, BitConverter.GetBytes(1200u));
			QueryV1VoltageMV v1 = new QueryV1VoltageMV(wire);
			QueryBatteryVoltageMV battery = new QueryBatteryVoltageMV(wire);
			QueryBatteryChargeCurrentMA charge = new QueryBatteryChargeCurrentMA(wire);
			QuerySliceBusInputCurrentMA bus = new QuerySliceBusInputCurrentMA(wire);
			v1.Execute();
			battery.Execute();
			charge.Execute();
			bus.Execute();
			Assert.Equal(new uint[] { 12000, 8400, 350, 1200 }, new[] { v1.V1VoltageMV, battery.BatteryVoltageMV, charge.BatteryChargeCurrentMA, bus.SliceBusInputCurrentMA });
		}

		[Fact]
		public void SliceBusVoltage()
		{
			// The setting is kept under the code just below its own, which is the code the query
			// reads.
			new SetSliceBusVoltageMV(wire) { SliceBusVoltageMV = 12000 }.Execute();
			QuerySliceBusVoltageMV query = new QuerySliceBusVoltageMV(wire);
			query.Execute();
			Assert.Equal(12000u, query.SliceBusVoltageMV);
		}

		[Fact]
		public void DefaultV1Thresholds()
		{
			new SetDefaultLowV1SLICEBusInputVoltageMV(wire) { DefaultLowV1SLICEBusInputVoltageMV = 9000 }.Execute();
			new SetDefaultHighV1SLICEBusInputVoltageMV(wire) { DefaultHighV1SLICEBusInputVoltageMV = 32000 }.Execute();
			QueryDefaultLowV1SLICEBusInputVoltageMV low = new QueryDefaultLowV1SLICEBusInputVoltageMV(wire);
			QueryDefaultHighV1SLICEBusInputVoltageMV high = new QueryDefaultHighV1SLICEBusInputVoltageMV(wire);
			low.Execute();
			high.Execute();
			Assert.Equal(9000u, low.DefaultLowV1SLICEBusInputVoltageMV);
			Assert.Equal(32000u, high.DefaultHighV1SLICEBusInputVoltageMV);
		}

		[Fact]
		public void CommandBytesAreDistinct()
		{
			// Commands is a nested type that is not public, so it is found by reflection with
			// BindingFlags.NonPublic.
			Type commands = typeof(PowerCommands).GetNestedType("Commands", BindingFlags.NonPublic);
			// GetValues lists one value per name, duplicates included, so the distinct count
			// equals the name count only if no two names share a byte.
			Assert.Equal(Enum.GetNames(commands).Length, Enum.GetValues(commands).Cast<object>().Select(Convert.ToInt32).Distinct().Count());
		}
	}
}
