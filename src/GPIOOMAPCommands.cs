/*
 * Defines request/response command classes for single-bit OMAP event, start, status and external
 * recording-status lines, plus one query that returns all GPIO registers at once. Each class fixes
 * its command code through the overridden _Command property and takes its minimum protocol version
 * from the GPIO entry of the communication object. Query classes parse the reply in WholePackage
 * and then expose it through Value or GPIOReg and ResponseToString. Set classes build their
 * one-byte parameter when Value is assigned, so Value has to be set before the command is sent.
 */
using System;
using System.Collections.Generic;
using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Command.SLICEDB
{
    public class QueryOMAPEventLow : GPIOCommands
    {
        /// <summary>
        /// Raw byte from the reply; it stays 0 until a successful response has been parsed.
        /// </summary>
        byte _value;

        protected override Commands _Command => Commands.QueryOMAPEventLow;

        public QueryOMAPEventLow(ICommunication sock) : base(sock)
        {
            // Both constructors repeat this lookup, so the version limit is the same whichever
            // overload is used.
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }
        public QueryOMAPEventLow(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }

        /// <summary>
        /// Value in GPIO register
        /// </summary>
        public bool Value => Convert.ToBoolean(_value);

        /// <summary>
        /// Runs once the whole reply has arrived; it only reads the status and the first parameter
        /// byte, and returns ACTION_NONE in every case.
        /// </summary>
        protected override CommandReceiveAction WholePackage()
        {
            // Cleared first so that a failed reply reads as false instead of keeping the value
            // from an earlier reply.
            _value = 0;
            if (response.Status == CommandPacketBase.CommandStatus.SUCCESS)
            {
                // Reads the byte at parameter offset 0; any non-zero byte makes Value true, so a
                // reply of 2 reads as true, the same as 1.
                response.GetParameter(0, out _value);
            }
            return CommandReceiveAction.ACTION_NONE;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            // Appends one extra row after the rows the base class writes, for example "Value:
            // True".
            lines.Add(new List<string>() { "Value: " + Value });
        }
    }


    public class SetOMAPEventLow : GPIOCommands
    {
        /// <summary>
        /// Holds 0 or 1 as produced from the bool; it reads as false until Value is first set.
        /// </summary>
        byte _val;

        protected override Commands _Command => Commands.SetOMAPEventLow;

        public SetOMAPEventLow(ICommunication sock) : base(sock)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }
        public SetOMAPEventLow(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }

        /// <summary>
        /// Value to set bit to where true = 1
        /// </summary>
        public bool Value
        {
            // Reads back the cached byte rather than the packet, which matches because the setter
            // writes both.
            get => Convert.ToBoolean(_val);
            set
            {
                // Convert.ToByte maps true to 1 and false to 0, so the wire byte is always one of
                // these two values.
                _val = Convert.ToByte(value);
                // A new one-byte buffer replaces any earlier parameter, so setting Value twice
                // sends only the last value. Until Value is set, this class writes no parameter
                // into the command.
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }
    }

    /// <summary>
    /// Same reply handling as QueryOMAPEventLow, but under its own command code.
    /// </summary>
    public class QueryOMAPStartLow : GPIOCommands
    {
        byte _value;

        protected override Commands _Command => Commands.QueryOMAPStartLow;

        public QueryOMAPStartLow(ICommunication sock) : base(sock)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }
        public QueryOMAPStartLow(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }

        /// <summary>
        /// Value in GPIO register
        /// </summary>
        public bool Value => Convert.ToBoolean(_value);

        protected override CommandReceiveAction WholePackage()
        {
            // Reset so that a non-success status yields false.
            _value = 0;
            if (response.Status == CommandPacketBase.CommandStatus.SUCCESS)
            {
                response.GetParameter(0, out _value);
            }
            return CommandReceiveAction.ACTION_NONE;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { "Value: " + Value });
        }
    }


    /// <summary>
    /// One-byte setter that mirrors SetOMAPEventLow; the value is written into the packet when
    /// Value is assigned, not when the command is sent.
    /// </summary>
    public class SetOMAPStartLow : GPIOCommands
    {
        byte _val;

        protected override Commands _Command => Commands.SetOMAPStartLow;

        public SetOMAPStartLow(ICommunication sock) : base(sock)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }
        public SetOMAPStartLow(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }

        /// <summary>
        /// Value to set bit to where true = 1
        /// </summary>
        public bool Value
        {
            get => Convert.ToBoolean(_val);
            set
            {
                // true becomes 1 and false becomes 0.
                _val = Convert.ToByte(value);
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }
    }

    /// <summary>
    /// Same pattern as the other single-bit queries, using the status-low command code.
    /// </summary>
    public class QueryOMAPStatusLow : GPIOCommands
    {
        byte _value;

        protected override Commands _Command => Commands.QueryOMAPStatusLow;

        public QueryOMAPStatusLow(ICommunication sock) : base(sock)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }
        public QueryOMAPStatusLow(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }

        /// <summary>
        /// Value in GPIO register
        /// </summary>
        public bool Value => Convert.ToBoolean(_value);

        protected override CommandReceiveAction WholePackage()
        {
            // A failed reply leaves 0 here, so Value reads false.
            _value = 0;
            if (response.Status == CommandPacketBase.CommandStatus.SUCCESS)
            {
                response.GetParameter(0, out _value);
            }
            return CommandReceiveAction.ACTION_NONE;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { "Value: " + Value });
        }
    }


    /// <summary>
    /// One-byte setter for the status-low bit; assign Value before sending.
    /// </summary>
    public class SetOMAPStatusLow : GPIOCommands
    {
        byte _val;

        protected override Commands _Command => Commands.SetOMAPStatusLow;

        public SetOMAPStatusLow(ICommunication sock) : base(sock)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }
        public SetOMAPStatusLow(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }

        /// <summary>
        /// Value to set bit to where true = 1
        /// </summary>
        public bool Value
        {
            get => Convert.ToBoolean(_val);
            set
            {
                _val = Convert.ToByte(value);
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }
    }

    /// <summary>
    /// Same single-byte query pattern, using the external recording-status command code.
    /// </summary>
    public class QueryOMAPRecStatExt : GPIOCommands
    {
        byte _value;

        protected override Commands _Command => Commands.QueryOMAPRecStatExt;

        public QueryOMAPRecStatExt(ICommunication sock) : base(sock)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }
        public QueryOMAPRecStatExt(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }

        /// <summary>
        /// Value in GPIO register
        /// </summary>
        public bool Value => Convert.ToBoolean(_value);

        protected override CommandReceiveAction WholePackage()
        {
            _value = 0;
            if (response.Status == CommandPacketBase.CommandStatus.SUCCESS)
            {
                response.GetParameter(0, out _value);
            }
            return CommandReceiveAction.ACTION_NONE;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { "Value: " + Value });
        }
    }


    /// <summary>
    /// One-byte setter for the external recording-status bit; each assignment replaces the whole
    /// parameter buffer.
    /// </summary>
    public class SetOMAPRecStatExt : GPIOCommands
    {
        byte _val;

        protected override Commands _Command => Commands.SetOMAPRecStatExt;

        public SetOMAPRecStatExt(ICommunication sock) : base(sock)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }
        public SetOMAPRecStatExt(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }

        /// <summary>
        /// Value to set bit to where true = 1
        /// </summary>
        public bool Value
        {
            get => Convert.ToBoolean(_val);
            set
            {
                _val = Convert.ToByte(value);
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }
    }

    /// <summary>
    /// Reads seven 32-bit GPIO register words in one reply.
    /// </summary>
    public class QueryAllGPIO : GPIOCommands
    {
        /// <summary>
        /// Null until the first reply has been parsed; after that it is a seven-element array.
        /// </summary>
        uint[] _val;

        protected override Commands _Command => Commands.QueryAllGPIO;

        public QueryAllGPIO(ICommunication sock) : base(sock)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }
        public QueryAllGPIO(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.GPIO);
        }

        /// <summary>
        /// Hands out the internal array itself. Each reply allocates a new array, so a reference
        /// taken earlier keeps its old contents.
        /// </summary>
        public uint[] GPIOReg => _val;

        protected override CommandReceiveAction WholePackage()
        {
            // Allocated before the status check, so a failed reply still yields seven zeros rather
            // than null.
            _val = new uint[7];
            if (response.Status == CommandPacketBase.CommandStatus.SUCCESS)
            {
                // The length of 7 fits easily in a byte counter.
                for (byte i = 0; i < _val.Length; ++i)
                {
                    // Words are packed back to back at 4-byte steps: offsets 0, 4, 8, …, 24, for
                    // 28 bytes in all.
                    response.GetParameter(i * 4, out _val[i]);
                }
            }
            return CommandReceiveAction.ACTION_NONE;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            // Prints the seven words in decimal, separated by commas, for example "GPIO registers:
            // 0, 1, 0, 0, 0, 0, 0".
            lines.Add(new List<string>() { "GPIO registers: " + string.Join(", ", GPIOReg) });
        }
    }
}
