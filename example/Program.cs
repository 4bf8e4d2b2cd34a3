/*
 * Runs seven commands in turn against a SliceDBStandIn, then prints each one's log rows. Settings
 * are sent first so that the queries after them read them back, while the firmware version and V1
 * voltage come from presets. The Recorder is built from the queried serial number and IP address.
 * It is attached to every command only after all have run, so the rows describe each command's
 * last exchange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RALMEDEX.DASLib;
using RALMEDEX.DASLib.Command;
using RALMEDEX.DASLib.Command.SLICEDB;
using RALMEDEX.DASLib.Communication;

// Runs a few commands against the unit's stand-in and prints each command's and reply's log rows.
SliceDBStandIn unit = new SliceDBStandIn();
unit.Preset(CommandPacket.CommandType.Information, 3, Encoding.ASCII.GetBytes("2.4.1\0"));
// The uint goes in BitConverter's machine byte order, which matches the little-endian parameter on
// little-endian hosts.
unit.Preset(CommandPacket.CommandType.Power, 1, BitConverter.GetBytes(12000u));

SetSerialNumber setSerial = new SetSerialNumber(unit) { SerialNumber = "SDB-0042" };
QuerySerialNumber querySerial = new QuerySerialNumber(unit);
SetIPAddress setIP = new SetIPAddress(unit) { IPAddress = "127.0.0.1" };
QueryIPAddress queryIP = new QueryIPAddress(unit);
QueryFirmwareVersion firmware = new QueryFirmwareVersion(unit);
QueryV1VoltageMV v1 = new QueryV1VoltageMV(unit);
Arm arm = new Arm(unit);
// Order matters here: each Set comes before its Query, because the unit refuses a query that has
// nothing kept under its code.
SliceCommandBase[] commands = { setSerial, querySerial, setIP, queryIP, firmware, v1, arm };
foreach (SliceCommandBase command in commands)
{
	command.Execute();
}

Recorder recorder = new Recorder { SerialNumber = querySerial.SerialNumber, ConnectString = "stand-in:" + queryIP.IPAddress };
foreach (SliceCommandBase command in commands)
{
	command.recorder = recorder;
	List<List<string>> commandRows = new List<List<string>>(), responseRows = new List<List<string>>();
	command.CommandToString(ref commandRows);
	command.ResponseToString(ref responseRows);
	foreach (List<string> row in commandRows.Concat(responseRows))
	{
		Console.WriteLine(string.Join(" | ", row));
	}
	Console.WriteLine();
}
