using RALMEDEX.DASLib.Command;
using RALMEDEX.DASLib.Command.SLICEDB;
using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Tests
{
	/// <summary>
	/// Passes each packet on to the stand-in and keeps the last request and reply, so a test can
	/// see what went on the wire; with Refuse set, the reply comes back refused.
	/// </summary>
	class Wire : ICommunication
	{
		public readonly SliceDBStandIn Unit = new SliceDBStandIn();
		public CommandPacket Sent, Received;
		public bool Refuse;

		public int ProtocolVersion => Unit.ProtocolVersion;

		public int GetMinProto(ProtocolLimited.Commands command) => Unit.GetMinProto(command);

		public byte[] Transfer(byte[] packet, int TimeoutMillisec)
		{
			Sent = new CommandPacket(packet);
			Received = new CommandPacket(Unit.Transfer(packet, TimeoutMillisec));
			if (Refuse)
			{
				Received.Status = CommandPacketBase.CommandStatus.Refused;
				Received.Parameter = new byte[0];
			}
			return Received.ToBytes();
		}
	}
}
