using System;
using System.Buffers.Binary;
using System.Text;

namespace RALMEDEX.DASLib.Command
{
	/// <summary>
	/// One command packet or reply: its group, command byte, sequence number, status and parameter.
	/// Numbers in the parameter are little-endian; strings are ASCII and end at a 0 byte.
	/// </summary>
	public abstract class CommandPacketBase
	{
		public enum CommandStatus
		{
			Normal,
			Refused,
			Good = Normal,
			SUCCESS = Normal
		}

		/// <summary>
		/// The group, as the subclass's own enum.
		/// </summary>
		public object Type { get; set; }

		public byte Command { get; private set; }

		/// <summary>
		/// The command's name, for logs only; it never goes on the wire.
		/// </summary>
		public string Name { get; private set; }

		public ushort SequenceNumber { get; set; }

		public CommandStatus Status { get; set; }

		public byte[] Parameter { get; set; } = new byte[0];

		public void SetCommand(byte command, string name)
		{
			Command = command;
			Name = name;
		}

		public void SetParameter(int offset, byte value)
		{
			Parameter[offset] = value;
		}

		public void SetParameter(int offset, uint value)
		{
			BinaryPrimitives.WriteUInt32LittleEndian(Parameter.AsSpan(offset), value);
		}

		public void SetParameter(int offset, float value)
		{
			BinaryPrimitives.WriteSingleLittleEndian(Parameter.AsSpan(offset), value);
		}

		/// <summary>
		/// The buffer is sized Length + 1, so the byte after the text stays 0 as its terminator.
		/// </summary>
		public void SetParameter(int offset, string value)
		{
			Encoding.ASCII.GetBytes(value, 0, value.Length, Parameter, offset);
		}

		public void GetParameter(int offset, out byte value)
		{
			value = Parameter[offset];
		}

		public void GetParameter(int offset, out uint value)
		{
			value = BinaryPrimitives.ReadUInt32LittleEndian(Parameter.AsSpan(offset));
		}

		public void GetParameter(int offset, out string value)
		{
			int end = Array.IndexOf(Parameter, (byte)0, offset);
			value = Encoding.ASCII.GetString(Parameter, offset, (end < 0 ? Parameter.Length : end) - offset);
		}

		public abstract void GetNextSequenceNumber();

		public abstract object ConvertByteToCommandType(byte b);
	}

	/// <summary>
	/// The wire layout of a packet: group byte, command byte, sequence number (two bytes), status
	/// byte, parameter length (two bytes), then the parameter.
	/// </summary>
	public abstract class SliceCommandPacketBase : CommandPacketBase
	{
		const int HeaderLength = 7;

		protected SliceCommandPacketBase()
		{}

		protected SliceCommandPacketBase(byte[] bytes)
		{
			Type = ConvertByteToCommandType(bytes[0]);
			SetCommand(bytes[1], null);
			SequenceNumber = BinaryPrimitives.ReadUInt16LittleEndian(bytes.AsSpan(2));
			Status = (CommandStatus)bytes[4];
			Parameter = bytes.AsSpan(HeaderLength, BinaryPrimitives.ReadUInt16LittleEndian(bytes.AsSpan(5))).ToArray();
		}

		public byte[] ToBytes()
		{
			byte[] bytes = new byte[HeaderLength + Parameter.Length];
			bytes[0] = Convert.ToByte(Type);
			bytes[1] = Command;
			BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(2), SequenceNumber);
			bytes[4] = (byte)Status;
			BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(5), (ushort)Parameter.Length);
			Parameter.CopyTo(bytes, HeaderLength);
			return bytes;
		}
	}
}
