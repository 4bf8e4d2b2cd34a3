/*
 * Defines power query and set commands that each exchange one unsigned 32-bit value, a voltage in
 * millivolts or a current in milliamps as their display labels show. Each class returns its code
 * through _Command on the PowerCommands base. Query classes decode parameter offset 0 of a Normal
 * reply as a uint in WholePackage and leave 0 otherwise. Set classes build a four-byte parameter
 * when their property is assigned. The ResponseToString and CommandToString overrides add one
 * labelled row after the base rows.
 */
using System;
using System.Collections.Generic;

using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Command.SLICEDB
{
    /// <summary>
    /// Reads the V1 voltage in millivolts and sets no minimum protocol version of its own.
    /// </summary>
    public class QueryV1VoltageMV : PowerCommands
    {
        /// <summary>
        /// Last decoded reading. Both the initializer and the reset in WholePackage keep it at 0
        /// until a Normal reply has been decoded.
        /// </summary>
        uint _val = 0;

        protected override Commands _Command { get { return Commands.QueryV1VoltageMV; } }

        public QueryV1VoltageMV(ICommunication sock) : base(sock) { }
        public QueryV1VoltageMV(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public uint V1VoltageMV
        {
            get { return _val; }
        }

        /// <summary>
        /// Decodes parameter offset 0 of the reply into _val through the uint overload. It returns
        /// normal completion even for a non-Normal status, in which case the reading stays 0.
        /// </summary>
        protected override CommandReceiveAction WholePackage()
        {
            // Reset so that a reused instance does not keep an older reading after a failed reply.
            _val = 0;
            if (this.response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _val);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        /// <summary>
        /// Adds one row in millivolts; a decoded value of 5000 appears as "+V1 (mV): 5000".
        /// </summary>
        public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("+V1 (mV): {0}", V1VoltageMV) });
        }
    }
    /// <summary>
    /// Reads the battery voltage in millivolts. It is the only command in this group that sets
    /// MinimumProtocolVersion, taken from the connection's SLICEPowerHubCommands entry.
    /// </summary>
    public class QueryBatteryVoltageMV : PowerCommands
    {
        uint _val = 0;

        protected override Commands _Command { get { return Commands.QueryBatteryVoltageMV; } }

        /// <summary>
        /// The protocol minimum is fixed at construction, from whichever connection object is
        /// passed in.
        /// </summary>
        public QueryBatteryVoltageMV(ICommunication sock) : base(sock) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.SLICEPowerHubCommands); }
        public QueryBatteryVoltageMV(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.SLICEPowerHubCommands); }

        public uint BatteryVoltageMV
        {
            get { return _val; }
        }

        protected override CommandReceiveAction WholePackage()
        {
            _val = 0;
            if (this.response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _val);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("+BAT (mV): {0}", BatteryVoltageMV) });
        }
    }

    /// <summary>
    /// Reads the battery charge current in milliamps, decoded like QueryV1VoltageMV, so a failed
    /// reply reads as 0.
    /// </summary>
    public class QueryBatteryChargeCurrentMA : PowerCommands
    {
        uint _val = 0;

        protected override Commands _Command { get { return Commands.QueryBatteryChargeCurrentMA; } }

        public QueryBatteryChargeCurrentMA(ICommunication sock) : base(sock) { }
        public QueryBatteryChargeCurrentMA(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public uint BatteryChargeCurrentMA { get { return _val; } }

        protected override CommandReceiveAction WholePackage()
        {
            _val = 0;
            if (this.response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _val);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("Battery Charge Current (mA): {0}", BatteryChargeCurrentMA) });
        }
    }

    /// <summary>
    /// Reads the SLICE bus input current in milliamps, with the same uint decoding and
    /// zero-on-failure rule as the other queries.
    /// </summary>
    public class QuerySliceBusInputCurrentMA : PowerCommands
    {
        uint _val = 0;

        protected override Commands _Command { get { return Commands.QuerySliceBusInputCurrentMA; } }

        public QuerySliceBusInputCurrentMA(ICommunication sock) : base(sock) { }
        public QuerySliceBusInputCurrentMA(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public uint SliceBusInputCurrentMA { get { return _val; } }

        protected override CommandReceiveAction WholePackage()
        {
            _val = 0;
            if (this.response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _val);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("SLICE Bus Current (mA): {0}", SliceBusInputCurrentMA) });
        }
    }

    /// <summary>
    /// Reads the SLICE bus voltage in millivolts, decoded like the other queries; its label matches
    /// the one SetSliceBusVoltageMV uses for the value it sends.
    /// </summary>
    public class QuerySliceBusVoltageMV : PowerCommands
    {
        uint _val = 0;

        protected override Commands _Command { get { return Commands.QuerySliceBusVoltageMV; } }

        public QuerySliceBusVoltageMV(ICommunication sock) : base(sock) { }
        public QuerySliceBusVoltageMV(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public uint SliceBusVoltageMV { get { return _val; } }

        protected override CommandReceiveAction WholePackage()
        {
            _val = 0;
            if (this.response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _val);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("SLICE Bus voltage (mV): {0}", SliceBusVoltageMV) });
        }
    }

    /// <summary>
    /// Sends a SLICE bus voltage in millivolts as a four-byte parameter. Only assigning
    /// SliceBusVoltageMV fills command.Parameter, so set the property before sending.
    /// </summary>
    public class SetSliceBusVoltageMV : PowerCommands
    {
        uint _val = 0;

        protected override Commands _Command { get { return Commands.SetSliceBusVoltageMV; } }


        public SetSliceBusVoltageMV(ICommunication sock) : base(sock) { }

        public SetSliceBusVoltageMV(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public uint SliceBusVoltageMV
        {
            get { return _val; }
            set
            {
                _val = value;
                // sizeof(uint) is 4, so each assignment replaces the parameter with a new
                // four-byte array holding the value at offset 0; a 12 V request is 12000.
                command.Parameter = new byte[sizeof(uint)];
                command.SetParameter(0, _val);
            }
        }

        /// <summary>
        /// Describes the pending request, for example "SLICE Bus voltage (mV): 12000"; it reports
        /// the stored copy, not a reply from the device.
        /// </summary>
        public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("SLICE Bus voltage (mV): {0}", SliceBusVoltageMV) });
        }
    }
    /// <summary>
    /// Reads DefaultLowV1SLICEBusInputVoltageMV in millivolts, decoded like the other queries; a
    /// failed reply reads as 0.
    /// </summary>
    public class QueryDefaultLowV1SLICEBusInputVoltageMV : PowerCommands
    {
        uint _val = 0;

        protected override Commands _Command { get { return Commands.QueryDefaultLowV1SLICEBusInputVoltageMV; } }

        public QueryDefaultLowV1SLICEBusInputVoltageMV(ICommunication sock) : base(sock) { }
        public QueryDefaultLowV1SLICEBusInputVoltageMV(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public uint DefaultLowV1SLICEBusInputVoltageMV { get { return _val; } }

        protected override CommandReceiveAction WholePackage()
        {
            _val = 0;
            if (this.response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _val);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("Query DefaultLowV1SLICEBusInputVoltageMV (mV): {0}", DefaultLowV1SLICEBusInputVoltageMV) });
        }
    }

    /// <summary>
    /// Writes DefaultLowV1SLICEBusInputVoltageMV as a four-byte parameter built by the property
    /// setter, in the same way as SetSliceBusVoltageMV. Its description row starts with "Set",
    /// while the query's row starts with "Query".
    /// </summary>
    public class SetDefaultLowV1SLICEBusInputVoltageMV : PowerCommands
    {
        uint _val = 0;

        protected override Commands _Command { get { return Commands.SetDefaultLowV1SLICEBusInputVoltageMV; } }


        public SetDefaultLowV1SLICEBusInputVoltageMV(ICommunication sock) : base(sock) { }

        public SetDefaultLowV1SLICEBusInputVoltageMV(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        /// <summary>
        /// Each assignment both stores the value for CommandToString and rebuilds the four-byte
        /// parameter, so the latest assignment is what gets sent.
        /// </summary>
        public uint DefaultLowV1SLICEBusInputVoltageMV
        {
            get { return _val; }
            set
            {
                _val = value;
                command.Parameter = new byte[sizeof(uint)];
                command.SetParameter(0, _val);
            }
        }

        public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("Set DefaultLowV1SLICEBusInputVoltageMV (mV): {0}", DefaultLowV1SLICEBusInputVoltageMV) });
        }
    }

    /// <summary>
    /// Reads DefaultHighV1SLICEBusInputVoltageMV in millivolts, with the same reset, uint decoding
    /// and completion rules as the low-limit query.
    /// </summary>
    public class QueryDefaultHighV1SLICEBusInputVoltageMV : PowerCommands
    {
        uint _val = 0;

        protected override Commands _Command { get { return Commands.QueryDefaultHighV1SLICEBusInputVoltageMV; } }

        public QueryDefaultHighV1SLICEBusInputVoltageMV(ICommunication sock) : base(sock) { }
        public QueryDefaultHighV1SLICEBusInputVoltageMV(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public uint DefaultHighV1SLICEBusInputVoltageMV { get { return _val; } }

        protected override CommandReceiveAction WholePackage()
        {
            _val = 0;
            if (this.response.Status == CommandPacket.CommandStatus.Normal)
            {
                response.GetParameter(0, out _val);
            }
            return CommandReceiveAction.NormalCompletion;
        }

        public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("Query DefaultHighV1SLICEBusInputVoltageMV (mV): {0}", DefaultHighV1SLICEBusInputVoltageMV) });
        }
    }

    /// <summary>
    /// Writes DefaultHighV1SLICEBusInputVoltageMV as a four-byte parameter filled by the property
    /// setter, so the property must be assigned before sending.
    /// </summary>
    public class SetDefaultHighV1SLICEBusInputVoltageMV : PowerCommands
    {
        uint _val = 0;

        protected override Commands _Command { get { return Commands.SetDefaultHighV1SLICEBusInputVoltageMV; } }


        public SetDefaultHighV1SLICEBusInputVoltageMV(ICommunication sock) : base(sock) { }

        public SetDefaultHighV1SLICEBusInputVoltageMV(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        /// <summary>
        /// Replacing the parameter array on every assignment means only the latest value, say
        /// 14000, is present in the outgoing command.
        /// </summary>
        public uint DefaultHighV1SLICEBusInputVoltageMV
        {
            get { return _val; }
            set
            {
                _val = value;
                command.Parameter = new byte[sizeof(uint)];
                command.SetParameter(0, _val);
            }
        }

        public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new System.Collections.Generic.List<string>() { String.Format("Set DefaultHighV1SLICEBusInputVoltageMV (mV): {0}", DefaultHighV1SLICEBusInputVoltageMV) });
        }
    }
}
