/*
 * Builds the arm-group commands sent to a recorder. Each concrete class picks one code from the
 * Commands enum, and the shared base constructor stamps the packet with the Arm type and that code
 * as soon as the object is created. Each constructor also asks the connection for the minimum
 * protocol version of its command. Commands that carry data fill the packet parameter only when
 * their Value setter runs, so a packet built without setting Value holds none of their data.
 * CommandToString builds a table of text rows: the base rows, the recorder serial number on the
 * first row, then one row naming the command.
 */
using System;
using RALMEDEX.DASLib.Communication;
namespace RALMEDEX.DASLib.Command.SLICEDB
{
	public abstract class ArmCommands : CommandBase
	{
		/// <summary>
		/// Each member's position is the command code byte: arm_reserved is 0, arm_arm 1,
		/// arm_setrecordingmode 7, arm_setposttriggersec 9 and arm_setonoverride 11. Inserting or
		/// reordering members changes the code of every member after them.
		/// </summary>
		protected enum Commands
		{
			arm_reserved,
			arm_arm,
			arm_disarm,
			arm_enablefaultchecking,
			arm_disablefaultchecking,
			arm_setinverttriggerpolarity,
			arm_setinvertstartpolarity,
			arm_setrecordingmode,
			arm_setpretriggersec,
			arm_setposttriggersec,
			arm_setmaxevent,
			arm_setonoverride
		};

		/// <summary>
		/// Read by the base constructors before the derived constructor body has run, so overrides
		/// must return a fixed member and not depend on fields of the derived class.
		/// </summary>
		protected abstract Commands _Command { get; }

		protected ArmCommands (ICommunication sock) : base(sock)
		{
			// Runs after CommandBase has created the packet, so command is set here; the byte cast
			// and the member name go into the packet together.
			command.Type = CommandPacket.CommandType.Arm;
			command.SetCommand((byte)_Command, _Command.ToString());
        }

		protected ArmCommands(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			command.Type = CommandPacket.CommandType.Arm;
			command.SetCommand((byte)_Command, _Command.ToString());
		}

		/// <summary>
		/// Adds the serial number to the first row built by the base call, so it relies on the base
		/// output having at least one row; with no recorder attached, that row is left as the base
		/// made it.
		/// </summary>
		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> list)
		{
			base.CommandToString(ref list);
			if (recorder != null)
			{
				list[0].Add(recorder.SerialNumber);
			}
		}
    }

    public class Arm : ArmCommands
    {
        protected override Commands _Command
        {
            get { return Commands.arm_arm; }
        }

        public Arm(ICommunication sock)
			: base(sock)
		{
			// Arm, Disarm, SetRecordingMode and SetPostTriggerSec all use the general Arm entry
			// for this limit, while the fault-checking pair and SetONOverride each use their own
			// entry.
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.Arm);
		}

        public Arm(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
        {
            MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.Arm);
        }
		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> list)
		{
			base.CommandToString(ref list);
			// Appended after the base rows, so the command name is the last row.
			list.Add(new System.Collections.Generic.List<string> { "Arm" });
		}
	}

    public class Disarm : ArmCommands
    {
        protected override Commands _Command
        {
            get { return Commands.arm_disarm; }
        }

        public Disarm(ICommunication sock)
			: base(sock)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.Arm);
		}

        public Disarm(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.Arm);
		}

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> list)
		{
			base.CommandToString(ref list);
			list.Add(new System.Collections.Generic.List<string> { "Disarm" });
		}
	}

	public class EnableFaultChecking : ArmCommands
	{
		protected override Commands _Command
		{
			get { return Commands.arm_enablefaultchecking; }
		}

		public EnableFaultChecking(ICommunication sock)
			: base(sock)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.ArmEnableDisableFaultChecking);
		}

		public EnableFaultChecking(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.ArmEnableDisableFaultChecking);
		}

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> list)
		{
			base.CommandToString(ref list);
			list.Add(new System.Collections.Generic.List<string> { "EnableFaultChecking" });
		}
	}

	public class DisableFaultChecking : ArmCommands
	{
		protected override Commands _Command
		{
			get { return Commands.arm_disablefaultchecking; }
		}

		public DisableFaultChecking(ICommunication sock)
			: base(sock)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.ArmEnableDisableFaultChecking);
		}

		public DisableFaultChecking(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.ArmEnableDisableFaultChecking);
		}

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> list)
		{
			base.CommandToString(ref list);
			list.Add(new System.Collections.Generic.List<string> { "DisableFaultChecking" });
		}
	}

    public class SetRecordingMode : ArmCommands
    {
        private byte _val;

        protected override Commands _Command
        {
            get { return Commands.arm_setrecordingmode; }
        }

        public SetRecordingMode(ICommunication sock)
			: base(sock)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.Arm);
		}

        public SetRecordingMode(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.Arm);
		}

        public byte Value
        {
            get { return _val; }
            // Each set replaces the parameter with a fresh one-byte array holding the value at
            // offset 0, so only the last value stays in the packet.
            set
            {
                _val = value;
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> list)
		{
			base.CommandToString(ref list);
            list.Add(new System.Collections.Generic.List<string> { string.Format("SetRecordingMode {0}", Value) });
		}
	}

	public class SetPostTriggerSec : ArmCommands
    {
        private float _val;

        protected override Commands _Command
        {
            get { return Commands.arm_setposttriggersec; }
        }

        public SetPostTriggerSec(ICommunication sock)
			: base(sock)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.Arm);
		}

        public SetPostTriggerSec(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.Arm);
		}

        public float Value
        {
            get { return _val; }
            set
            {
                _val = value;
                // Four bytes hold the single-precision value written at offset 0; the byte order
                // is whatever SetParameter uses for a float.
                command.Parameter = new byte[4];
                command.SetParameter(0, _val);
            }
        }

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> list)
		{
			base.CommandToString(ref list);
            list.Add(new System.Collections.Generic.List<string> { string.Format("SetPostTriggerSec {0}", _val) });
		}
	}

	public class SetONOverride : ArmCommands
    {
        private byte _val;

        protected override Commands _Command
        {
            get { return Commands.arm_setonoverride; }
        }

		public SetONOverride(ICommunication sock)
			: base(sock)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.DatarecorderArmOnOverride);
		}

		public SetONOverride(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			MinimumProtocolVersion = sock.GetMinProto(ProtocolLimited.Commands.DatarecorderArmOnOverride);
		}

        /// <summary>
        /// Stored as a byte because the parameter is one byte: Convert.ToByte turns true into 1 and
        /// false into 0, and reading back turns any nonzero byte into true.
        /// </summary>
        public bool Value
        {
            get { return Convert.ToBoolean(_val); }
            set
            {
                _val = Convert.ToByte(value);
                command.Parameter = new byte[1];
                command.SetParameter(0, _val);
            }
        }
	}
}
