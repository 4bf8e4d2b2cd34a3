/*
 * Defines string-valued network configuration commands for IP address, netmask, default route and
 * MAC address, each with a query and a set variant. The abstract base stamps each packet with the
 * Network type and with the code and name of the subclass's _Command value, and adds the
 * recorder's connection string to the first text row. Query classes fill their string in
 * WholePackage from parameter offset 0, or with an empty string on failure. Set classes write
 * their string into the packet when the property is assigned.
 */
using System.Collections.Generic;
using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Command.SLICEDB
{
    public abstract class NetworkCommands : CommandBase
    {
        /// <summary>
        /// Codes follow declaration order, so QueryIPAddress is 1 and SetMACAddress is 8. The byte
        /// cast of a member becomes the wire code, so reordering or inserting members changes what
        /// is sent.
        /// </summary>
        protected enum Commands
        {
            Reserved = 0,
            QueryIPAddress,
            SetIPAddress,
            QueryNetmask,
            SetNetmask,
            QueryDefaultRoute,
            SetDefaultRoute,
            QueryMACAddress,
            SetMACAddress,
        }

        /// <summary>
        /// Read from the base constructor, before any subclass constructor body has run. Overrides
        /// must therefore return a constant and must not depend on subclass fields.
        /// </summary>
        protected abstract Commands _Command
        {
            get;
        }

        protected NetworkCommands(ICommunication sock) : base(sock)
        {
            command.Type = CommandPacket.CommandType.Network;
            // Sends the enum value as the command byte and its member name, for example
            // "SetNetmask", as the label.
            command.SetCommand((byte)_Command, _Command.ToString());
        }

        protected NetworkCommands(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec)
        {
            command.Type = CommandPacket.CommandType.Network;
            command.SetCommand((byte)_Command, _Command.ToString());
        }

        public override void CommandToString(ref List<List<string>> list)
        {
            base.CommandToString(ref list);
            // Relies on the base call leaving at least one row in list; the connection string is
            // appended to that first row, not added as a new row.
            list[0].Add(recorder.ConnectString);
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            // Same rule as CommandToString: the base call must leave a first row for the
            // connection string to join.
            lines[0].Add(recorder.ConnectString);
        }
    }

    public class QueryIPAddress : NetworkCommands
    {
        /// <summary>
        /// Null until a reply has been parsed.
        /// </summary>
        string _val;

        protected override Commands _Command => Commands.QueryIPAddress;

        public QueryIPAddress(ICommunication sock) : base(sock) { }
        public QueryIPAddress(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public string IPAddress => _val;

        protected override CommandReceiveAction WholePackage()
        {
            // Only a successful reply is parsed; the string is read starting at parameter offset
            // 0.
            if (response.Status == CommandPacketBase.CommandStatus.SUCCESS)
            {
                response.GetParameter(0, out _val);
            }
            else
            {
                // A failed reply gives an empty string, so callers see "" rather than null or a
                // stale address.
                _val = string.Empty;
            }
            return CommandReceiveAction.ACTION_NONE;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { "IP Address: " + IPAddress });
        }
    }


    /// <summary>
    /// The address is written into the packet by the property setter, so it has to be assigned
    /// before the command is sent.
    /// </summary>
    public class SetIPAddress : NetworkCommands
    {
        string _val;

        protected override Commands _Command => Commands.SetIPAddress;

        public SetIPAddress(ICommunication sock) : base(sock) { }
        public SetIPAddress(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        /// <summary>
        /// Value to set
        /// </summary>
        public string IPAddress
        {
            get => _val;
            set
            {
                _val = value;
                command.Parameter = new byte[_val.Length + 1];
                command.SetParameter(0, _val);
            }
        }

        public override void CommandToString(ref List<List<string>> lines)
        {
            base.CommandToString(ref lines);
            // Adds the value being sent as a row after the base command rows.
            lines.Add(new List<string>() { "IP Address: " + IPAddress });
        }
    }


    /// <summary>
    /// Same parsing as QueryIPAddress, under the netmask code.
    /// </summary>
    public class QueryNetmask : NetworkCommands
    {
        string _val;

        protected override Commands _Command => Commands.QueryNetmask;

        public QueryNetmask(ICommunication sock) : base(sock) { }
        public QueryNetmask(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public string Netmask => _val;

        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacketBase.CommandStatus.SUCCESS)
            {
                response.GetParameter(0, out _val);
            }
            else
            {
                // An empty string on failure, not null.
                _val = string.Empty;
            }
            return CommandReceiveAction.ACTION_NONE;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { "Netmask: " + Netmask });
        }
    }


    public class SetNetmask : NetworkCommands
    {
        string _val;

        protected override Commands _Command => Commands.SetNetmask;

        public SetNetmask(ICommunication sock) : base(sock) { }
        public SetNetmask(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        /// <summary>
        /// Value to set
        /// </summary>
        public string Netmask
        {
            get => _val;
            set
            {
                _val = value;
                command.Parameter = new byte[_val.Length + 1];
                command.SetParameter(0, _val);
            }
        }

        public override void CommandToString(ref List<List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new List<string>() { "Netmask: " + Netmask });
        }
    }

    /// <summary>
    /// Same parsing as the other queries, under the default-route code.
    /// </summary>
    public class QueryDefaultRoute : NetworkCommands
    {
        string _val;

        protected override Commands _Command => Commands.QueryDefaultRoute;

        public QueryDefaultRoute(ICommunication sock) : base(sock) { }
        public QueryDefaultRoute(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public string DefaultRoute => _val;

        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacketBase.CommandStatus.SUCCESS)
            {
                response.GetParameter(0, out _val);
            }
            else
            {
                // Failure gives an empty string.
                _val = string.Empty;
            }
            return CommandReceiveAction.ACTION_NONE;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { "Default route: " + DefaultRoute });
        }
    }


    public class SetDefaultRoute : NetworkCommands
    {
        string _val;

        protected override Commands _Command => Commands.SetDefaultRoute;

        public SetDefaultRoute(ICommunication sock) : base(sock) { }
        public SetDefaultRoute(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        /// <summary>
        /// Value to set
        /// </summary>
        public string DefaultRoute
        {
            get => _val;
            set
            {
                _val = value;
                // The buffer is the character count plus one byte; assigning again replaces the
                // earlier buffer.
                command.Parameter = new byte[_val.Length + 1];
                command.SetParameter(0, _val);
            }
        }

        public override void CommandToString(ref List<List<string>> lines)
        {
            base.CommandToString(ref lines);
            lines.Add(new List<string>() { "Default route: " + DefaultRoute });
        }
    }

    /// <summary>
    /// Same parsing as the other queries, under the MAC-address code.
    /// </summary>
    public class QueryMACAddress : NetworkCommands
    {
        string _val;

        protected override Commands _Command => Commands.QueryMACAddress;

        public QueryMACAddress(ICommunication sock) : base(sock) { }
        public QueryMACAddress(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        public string MACAddress => _val;

        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacketBase.CommandStatus.SUCCESS)
            {
                response.GetParameter(0, out _val);
            }
            else
            {
                // Failure gives an empty string.
                _val = string.Empty;
            }
            return CommandReceiveAction.ACTION_NONE;
        }

        public override void ResponseToString(ref List<List<string>> lines)
        {
            base.ResponseToString(ref lines);
            lines.Add(new List<string>() { "MAC Address: " + MACAddress });
        }
    }


    public class SetMACAddress : NetworkCommands
    {
        string _val;

        protected override Commands _Command => Commands.SetMACAddress;

        public SetMACAddress(ICommunication sock) : base(sock) { }
        public SetMACAddress(ICommunication sock, int TimeoutMillisec) : base(sock, TimeoutMillisec) { }

        /// <summary>
        /// Value to set
        /// </summary>
        public string MACAddress
        {
            get => _val;
            set
            {
                _val = value;
                // The buffer is the character count plus one byte; a 17-character colon-separated
                // MAC string gets 18 bytes.
                command.Parameter = new byte[_val.Length + 1];
                command.SetParameter(0, _val);
            }
        }

        public override void CommandToString(ref List<List<string>> lines)
        {
            base.CommandToString(ref lines);
            // Shows the value that was assigned, which reads as empty if MACAddress was never set.
            lines.Add(new List<string>() { "MAC Address: " + MACAddress });
        }
    }
}
