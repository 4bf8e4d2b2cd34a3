/*
 * Supplies the packet type for this command family. CommandBase creates a CommandPacket for every
 * command and returns fresh packets, either empty or built from a byte buffer, when the shared
 * base asks for one. CommandPacket numbers its packets from one counter shared across the process.
 */
using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Command.SLICEDB
{
	public abstract class CommandBase : SliceCommandBase
	{
		public CommandBase(ICommunication sock)
			: base(sock)
		{
			command = new CommandPacket();
		}

		public CommandBase(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{
			command = new CommandPacket();
		}

		protected override CommandPacketBase GetCommandPacket()
		{
			return new CommandPacket();
		}

		protected override CommandPacketBase GetCommandPacket(byte[] buffer)
		{
			return new CommandPacket(buffer);
		}
	}

	public class CommandPacket : SliceCommandPacketBase
	{
		/// <summary>
		/// Position is the type byte: Diagnostics is 1, Information 3, Power 5 and Arm 6.
		/// </summary>
		public enum CommandType
		{
			Reserved,
			Diagnostics,
			GPIO,
			Information,
			Network,
			Power,
			Arm
		}

		public CommandPacket()
			:base()
		{}

		public override void GetNextSequenceNumber()
		{
			// The lock makes the read and the increment one step, so packets numbered on different
			// threads get distinct numbers; the ushort counter wraps from 65535 back to 0.
			lock (GlobalSequenceNumberLock)
			{
				SequenceNumber = GlobalSequenceNumber;
				GlobalSequenceNumber++;
			}
		}

		public CommandPacket(byte[] Bytes)
			: base(Bytes)
		{}

		public override object ConvertByteToCommandType(byte b)
		{
			return (CommandType)b;
		}

		static ushort GlobalSequenceNumber = 0;
		static object GlobalSequenceNumberLock = new object();
	}
}
