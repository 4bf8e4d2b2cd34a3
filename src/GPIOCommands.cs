/*
 * Defines GPIO command objects, each with one fixed command code, that either send a one-byte
 * parameter or decode a one-byte reply. The abstract base writes the GPIO packet type, plus the
 * code returned by the subclass's _Command override, into the outgoing command during
 * construction. Write classes fill command.Parameter when their Value is assigned. Read classes
 * overwrite their stored byte in WholePackage once the whole reply is available, and that byte
 * stays 0 unless the reply status is Normal. The public register enums provide bit masks that a
 * caller can combine and cast into those one-byte values.
 */
using System;
using System.Collections.Generic;

using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Command.SLICEDB
{
    /// <summary>
    /// Shared base for the GPIO commands. It marks the outgoing packet as the GPIO type and records
    /// the command byte and its name, so each subclass only picks its code and handles its own
    /// parameter or reply.
    /// </summary>
    public abstract class GPIOCommands : CommandBase
    {
        /// <summary>
        /// Single-bit masks for a one-byte register value, one bit per member; members can be
        /// OR-ed, so On3V | Start3V gives 0x05.
        /// </summary>
        public enum DirectionRegister
        {
            On3V = 0x01,
            Charged3V = 0x02,
            Start3V = 0x04,
            RecordStatus3V = 0x08,
            OMAPPowerGood = 0x10,
        }

        /// <summary>
        /// Eight single-bit masks covering every bit of a byte, from 0x01 to 0x80, so any
        /// combination fits in one byte; for example On | SliceRun is 0x81. Cast to byte, a
        /// combination fits the byte Value of the write commands below.
        /// </summary>
        public enum ZeroRegister
        {
            On = 0x01,
            Enable5V = 0x02,
            nEnableBattery = 0x04,
            RecordStatus = 0x08,
            OMAPPowerGood = 0x10,
            EnableOneWire = 0x20,
            EnableBatteryCharge = 0x40,
            SliceRun = 0x80,
        }

        /// <summary>
        /// Three low-bit masks, so every combination lies in the range 0 to 7; for example GreenLED
        /// | RedLED is 0x05.
        /// </summary>
        public enum OneRegister
        {
            GreenLED = 0x01,
            BlueLED = 0x02,
            RedLED = 0x04,
        }

        /// <summary>
        /// Member for member, these values match DirectionRegister, so a mask built from either
        /// enum has the same numeric value.
        /// </summary>
        public enum SDBInputRegister
        {
            On3V = 0x01,
            Charged3V = 0x02,
            Start3V = 0x04,
            RecordStatus3V = 0x08,
            OMAPPowerGood = 0x10,
        }

        /// <summary>
        /// Each member's number is the command byte, and its member name is passed to SetCommand as
        /// the label by the base constructors. Renumbering a member therefore changes the command
        /// byte sent, and renaming it changes the label. No class here uses Reserved (0).
        /// </summary>
        protected enum Commands
        {
            Reserved = 0x00,            // invalid command

            ReadInputRegister = 0x01,           // read Input register
            WriteSet0Register = 0x02,           // set Set Command 0 register 
            WriteClear0Register = 0x03,         // set Clear Command 0 register
            WriteToggle0Register = 0x04,        // set Toggle Command 0 register
            ReadDat0Register = 0x05,            // read Dat 0 register
            WriteDat0Register = 0x06,           // write Dat 0 register
            WriteSet1Register = 0x07,           // set Set Command 1 register 
            WriteClear1Register = 0x08,         // set Clear Command 1 register
            WriteToggle1Register = 0x09,        // set Toggle Command 1 register
            ReadDat1Register = 0x0a,            // read Dat 1 register
            WriteDat1Register = 0x0b,           // write Dat 1 register
            ReadDirRegister = 0x0c,             // read Direction Register
            WriteDirRegister = 0x0d,            // write Direction Register
            ReadHubConfigRegister = 0x0e,       // read Hub config register
            WriteHubConfigRegister = 0x0f,      // write Hub config register
            QueryStatusLED = 0x10,              // read status light value
            SetStatusLED = 0x11,                // sets status light value
            StopStatusLEDServer = 0x12,         // turns off periodic status light change
            StartStatusLEDServer = 0x13,        // turns on periodic status light change
            QueryOMAPEventMon = 0x14,           // read value of XRS Slice_SDB_xRS_Event
            QueryOMAPExtStatMon = 0x15,         // read value of XRS Slice_SDB_xRS_ExtStat
            QueryOMAPnStartMon = 0x16,          // read value of XRS Slice_SDB_xRS_nStart
            QueryOMAPnStatusMon = 0x17,         // read value of XRS Slice_SDB_xRS_nStatus
            QueryOMAPEventLow = 0x18,           // TRUE disables tie between OMAP Events and OMAPGetEvent
            SetOMAPEventLow = 0x19,             // TRUE disables tie between OMAP Events and OMAPGetEvent
            QueryOMAPStartLow = 0x1A,           // TRUE disables tie between OMAP Start and OMAPGetStart
            SetOMAPStartLow = 0x1B,             // TRUE disables tie between OMAP Start and OMAPGetStart
            QueryOMAPStatusLow = 0x1c,          // TRUE disables tie between OMAP Status and OMAPGetStatus
            SetOMAPStatusLow = 0x1d,            // TRUE disables tie between OMAP Status and OMAPGetStatus
            QueryOMAPRecStatExt = 0x1e,         // read value of OMAPRecStatExt output
            SetOMAPRecStatExt = 0x1f,           // set value of OMAPRecStatExt output to match input
            QueryAllGPIO = 0x20,
        }

        /// <summary>
        /// Each concrete class returns a constant here. The property is read inside the base
        /// constructors, before the subclass constructor body runs, so an override must not depend
        /// on anything that body sets.
        /// </summary>
        protected abstract Commands _Command { get; }


        /// <summary>
        /// Tags the packet as a GPIO command and registers the subclass's code with the command
        /// packet.
        /// </summary>
        protected GPIOCommands(ICommunication sock) : base(sock)
        {
            command.Type = CommandPacket.CommandType.GPIO;
            // The cast gives the command byte and ToString gives the label. For ReadDat0Register,
            // that is 0x05 with the label "ReadDat0Register".
            command.SetCommand((byte)_Command, _Command.ToString());
        }

        /// <summary>
        /// Same setup as the constructor above, after passing the timeout to CommandBase.
        /// </summary>
        protected GPIOCommands(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            command.Type = CommandPacket.CommandType.GPIO;
            command.SetCommand((byte)_Command, _Command.ToString());
        }


    }

    /// <summary>
    /// Reads the input register with code 0x01, sends no parameter, and keeps the first reply byte.
    /// </summary>
    public class ReadInputRegister : GPIOCommands
    {
        /// <summary>
        /// Holds the last decoded reply byte. It is 0 before any reply and after a reply whose
        /// status was not Normal.
        /// </summary>
        byte _val;

        protected override Commands _Command { get { return Commands.ReadInputRegister; } }

        public ReadInputRegister(ICommunication sock) : base(sock) { }
        public ReadInputRegister(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public byte InputRegister { get { return _val; } }

        /// <summary>
        /// Decodes byte 0 of the reply parameters into _val. It returns normal completion whatever
        /// the status was, so a failed status shows only through the response status and a zero
        /// value, not through the return value.
        /// </summary>
        protected override CommandReceiveAction WholePackage()
        {
            // Cleared first so that a reused instance whose later reply is not Normal reports 0
            // rather than an earlier value.
            _val = 0;
            if (response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _val);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        /// <summary>
        /// Appends one row after the base rows, shown in decimal; a reply byte of 0x05 gives
        /// "InputRegister: 5".
        /// </summary>
        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { String.Format("InputRegister: {0}", InputRegister) });
        }

    }

    /// <summary>
    /// Reads one byte with code 0x05 (ReadDat0Register); decoding and the zero-on-failure rule
    /// match ReadInputRegister.
    /// </summary>
    public class ReadDat0Register : GPIOCommands
    {
        byte _value;

        protected override Commands _Command { get { return Commands.ReadDat0Register; } }

        public ReadDat0Register(ICommunication sock) : base(sock) { }
        public ReadDat0Register(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public byte Value { get { return _value; } }

        /// <summary>
        /// Takes byte 0 of a Normal reply and otherwise leaves 0; completion is reported either
        /// way.
        /// </summary>
        protected override CommandReceiveAction WholePackage()
        {
            _value = 0;
            if (response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _value);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// Reads one byte with code 0x0a (ReadDat1Register), decoded exactly as ReadDat0Register
    /// decodes its byte.
    /// </summary>
    public class ReadDat1Register : GPIOCommands
    {
        byte _value;

        protected override Commands _Command { get { return Commands.ReadDat1Register; } }

        public ReadDat1Register(ICommunication sock) : base(sock) { }
        public ReadDat1Register(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public byte Value { get { return _value; } }

        protected override CommandReceiveAction WholePackage()
        {
            _value = 0;
            if (response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _value);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// Writes one byte with code 0x06, taken from Value. In this class only the Value setter fills
    /// command.Parameter, so assign Value before the command is sent.
    /// </summary>
    public class WriteDat0Register : GPIOCommands
    {
        byte _val;

        protected override Commands _Command { get { return Commands.WriteDat0Register; } }

        public WriteDat0Register(ICommunication sock) : base(sock) { }

        public WriteDat0Register(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        /// <summary>
        /// The setter both stores the byte for display and builds the outgoing parameter, while the
        /// getter returns only the stored copy.
        /// </summary>
        public byte Value
        {
            get { return _val; }
            set
            {
                _val = value;
                // A new one-byte array replaces any earlier parameter. Assigning Value twice, say
                // 0x01 and then 0x0F, therefore leaves a single byte holding 0x0F.
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }

        /// <summary>
        /// Adds the pending byte to the command description in decimal, so 0x0F appears as "Value:
        /// 15".
        /// </summary>
        public override void CommandToString(ref List<List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// Same one-byte write pattern as WriteDat0Register, sent with code 0x0b.
    /// </summary>
    public class WriteDat1Register : GPIOCommands
    {
        byte _val;

        protected override Commands _Command { get { return Commands.WriteDat1Register; } }

        public WriteDat1Register(ICommunication sock) : base(sock) { }
        public WriteDat1Register(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public byte Value
        {
            get { return _val; }
            set
            {
                _val = value;
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }

        public override void CommandToString(ref List<List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value)  });
        }

    }

    /// <summary>
    /// One-byte write with code 0x04. The byte is stored and packed exactly as in
    /// WriteDat0Register, so Value must be assigned before sending.
    /// </summary>
    public class WriteToggle0Register : GPIOCommands
    {
        byte _val;

        protected override Commands _Command { get { return Commands.WriteToggle0Register; } }

        public WriteToggle0Register(ICommunication sock) : base(sock) { }
        public WriteToggle0Register(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

 
        public byte Value
        {
            get { return _val; }
            set
            {
                _val = value;
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }

        public override void CommandToString(ref List<List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// One-byte write with code 0x02, built the same way as the other register writes; a mask such
    /// as ZeroRegister.On cast to byte gives 0x01.
    /// </summary>
    public class WriteSet0Register : GPIOCommands
    {
        byte _val;

        protected override Commands _Command { get { return Commands.WriteSet0Register; } }

        public WriteSet0Register(ICommunication sock) : base(sock) { }
        public WriteSet0Register(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public byte Value
        {
            get { return _val; }
            set
            {
                _val = value;
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }

        public override void CommandToString(ref List<List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// One-byte write with code 0x03, packed by the Value setter like the other register writes.
    /// </summary>
    public class WriteClear0Register : GPIOCommands
    {
        byte _val;

        protected override Commands _Command { get { return Commands.WriteClear0Register; } }

        public WriteClear0Register(ICommunication sock) : base(sock) { }
        public WriteClear0Register(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public byte Value
        {
            get { return _val; }
            set
            {
                _val = value;
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }
        public override void CommandToString(ref List<List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// Reads the status light byte with code 0x10. Construction also sets MinimumProtocolVersion
    /// from the connection's StatusLED entry, so the version gate follows whatever that connection
    /// returns.
    /// </summary>
    public class QueryStatusLED : GPIOCommands
    {
        byte _value;

        protected override Commands _Command { get { return Commands.QueryStatusLED; } }

        public QueryStatusLED(ICommunication sock) : base(sock) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }
        public QueryStatusLED(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }

        public byte Value { get { return _value; } }

        /// <summary>
        /// Same reset-then-decode sequence as ReadInputRegister, so a non-Normal reply leaves Value
        /// at 0.
        /// </summary>
        protected override CommandReceiveAction WholePackage()
        {
            _value = 0;
            if (response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _value);
            }

            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// Sends a one-byte status light value with code 0x11, under the same StatusLED protocol
    /// minimum as QueryStatusLED.
    /// </summary>
    public class SetStatusLED : GPIOCommands
    {
        byte _val;

        protected override Commands _Command { get { return Commands.SetStatusLED; } }

        public SetStatusLED(ICommunication sock) : base(sock) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }
        public SetStatusLED(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }

        /// <summary>
        /// Assigning Value replaces command.Parameter with a one-byte array holding the new value;
        /// until then this class sets no parameter.
        /// </summary>
        public byte Value
        {
            get { return _val; }
            set
            {
                _val = value;
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }
    }

    /// <summary>
    /// Reads one reply byte with code 0x14 and exposes it as a bool. Its minimum protocol version
    /// comes from the StatusLED entry, the same one the status light commands use.
    /// </summary>
    public class QueryOMAPEventMon : GPIOCommands
    {
        byte _value;

        protected override Commands _Command { get { return Commands.QueryOMAPEventMon; } }

        public QueryOMAPEventMon(ICommunication sock) : base(sock) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }
        public QueryOMAPEventMon(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }

        /// <summary>
        /// Convert.ToBoolean treats any nonzero byte as true, so replies 0x01 and 0x80 both give
        /// true and only 0x00 gives false. A non-Normal reply also reads false, because of the zero
        /// reset.
        /// </summary>
        public bool Value { get { return Convert.ToBoolean(_value); } }

        protected override CommandReceiveAction WholePackage()
        {
            _value = 0;
            if (response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _value);
            }

            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// Same bool read and StatusLED protocol gate as QueryOMAPEventMon, using code 0x15.
    /// </summary>
    public class QueryOMAPExtStatMon : GPIOCommands
    {
        byte _value;

        protected override Commands _Command { get { return Commands.QueryOMAPExtStatMon; } }

        public QueryOMAPExtStatMon(ICommunication sock) : base(sock) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }
        public QueryOMAPExtStatMon(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }

        public bool Value { get { return Convert.ToBoolean(_value); } }

        protected override CommandReceiveAction WholePackage()
        {
            _value = 0;
            if (response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _value);
            }

            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// Same bool read and StatusLED protocol gate as QueryOMAPEventMon, using code 0x16.
    /// </summary>
    public class QueryOMAPnStartMon : GPIOCommands
    {
        byte _value;

        protected override Commands _Command { get { return Commands.QueryOMAPnStartMon; } }

        public QueryOMAPnStartMon(ICommunication sock) : base(sock) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }
        public QueryOMAPnStartMon(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }

        public bool Value { get { return Convert.ToBoolean(_value); } }

        protected override CommandReceiveAction WholePackage()
        {
            _value = 0;
            if (response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _value);
            }

            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }

    /// <summary>
    /// Same bool read and StatusLED protocol gate as QueryOMAPEventMon, using code 0x17.
    /// </summary>
    public class QueryOMAPnStatusMon : GPIOCommands
    {
        byte _value;

        protected override Commands _Command { get { return Commands.QueryOMAPnStatusMon; } }

        public QueryOMAPnStatusMon(ICommunication sock) : base(sock) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }
        public QueryOMAPnStatusMon(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.StatusLED); }

        public bool Value { get { return Convert.ToBoolean(_value); } }

        protected override CommandReceiveAction WholePackage()
        {
            _value = 0;
            if (response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _value);
            }

            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { String.Format("Value: {0}", Value) });
        }
    }
}
