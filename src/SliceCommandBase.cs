using System;
using System.Collections.Generic;
using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Command
{
	public enum CommandReceiveAction
	{
		NormalCompletion,
		ACTION_NONE = NormalCompletion
	}

	/// <summary>
	/// The base of every command: it sends the command packet over the connection, takes the reply
	/// as response, and lets the subclass decode it in WholePackage.
	/// </summary>
	public abstract class SliceCommandBase
	{
		const int DefaultTimeoutMillisec = 5000;

		protected SliceCommandPacketBase command;
		protected CommandPacketBase response;

		/// <summary>
		/// The lowest protocol version of the unit that takes this command; 0 unless a subclass
		/// sets it.
		/// </summary>
		protected int MinimumProtocolVersion;

		/// <summary>
		/// The unit that the log rows name; null until the caller sets it.
		/// </summary>
		public Recorder recorder;

		readonly ICommunication sock;
		readonly int TimeoutMillisec;

		protected SliceCommandBase(ICommunication sock)
			: this(sock, DefaultTimeoutMillisec)
		{}

		protected SliceCommandBase(ICommunication sock, int TimeoutMillisec)
		{
			this.sock = sock;
			this.TimeoutMillisec = TimeoutMillisec;
		}

		protected abstract CommandPacketBase GetCommandPacket();

		protected abstract CommandPacketBase GetCommandPacket(byte[] buffer);

		protected virtual CommandReceiveAction WholePackage()
		{
			return CommandReceiveAction.NormalCompletion;
		}

		/// <summary>
		/// Adds the first row: the group, the command's name and its sequence number.
		/// </summary>
		public virtual void CommandToString(ref List<List<string>> list)
		{
			list.Add(new List<string> { command.Type.ToString(), command.Name, command.SequenceNumber.ToString() });
		}

		/// <summary>
		/// Adds the first row: the group, the command's name and the reply's status.
		/// </summary>
		public virtual void ResponseToString(ref List<List<string>> list)
		{
			list.Add(new List<string> { response.Type.ToString(), command.Name, response.Status.ToString() });
		}

		/// <summary>
		/// Sends the command under a new sequence number, decodes the reply and returns its status.
		/// A unit whose protocol is older than the command's minimum is sent nothing.
		/// </summary>
		public CommandPacketBase.CommandStatus Execute()
		{
			if (sock.ProtocolVersion < MinimumProtocolVersion)
			{
				throw new NotSupportedException(string.Format("{0} needs protocol version {1}; the unit has {2}", command.Name, MinimumProtocolVersion, sock.ProtocolVersion));
			}
			command.GetNextSequenceNumber();
			response = GetCommandPacket(sock.Transfer(command.ToBytes(), TimeoutMillisec));
			WholePackage();
			return response.Status;
		}
	}
}
