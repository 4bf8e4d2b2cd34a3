/*
 * Builds the information-group commands: queries that read a value back from the recorder and
 * setters that send one. The base constructor stamps each packet with the Information type and the
 * code of its Commands member. A query overrides WholePackage, which decodes the response
 * parameter into a field when the status is Good and otherwise stores an empty string or zero,
 * then returns the base result; the query's property returns that field. A setter encodes its
 * value into a freshly sized parameter array when its property is set. Both kinds add display rows
 * through CommandToString or ResponseToString.
 */
using System;
using RALMEDEX.DASLib.Communication;

namespace RALMEDEX.DASLib.Command.SLICEDB
{
    public abstract class InformationCommands : CommandBase
    {
        /// <summary>
        /// Member positions are the command code bytes: QuerySerialNumber is 1, SetTime 5,
        /// QueryProtocolVersion 10 and SetCalibrationDaysSince1970_01_01 16. Reordering the members
        /// changes these codes.
        /// </summary>
        protected enum Commands
        {
            Reserved,
            QuerySerialNumber,
            SetSerialNumber,
            QueryFirmwareVersion,
            QueryTime,
            SetTime,
            QueryDebugLevel,
            SetDebugLevel,
            QueryKernelVersion,
            QueryMSPFirmwareVersion,
            QueryProtocolVersion,
            QueryHttpEnable,
            SetHttpEnable,
            QuerySshEnable,
            SetSshEnable,
			QueryCalibrationDaysSince1970_01_01,
			SetCalibrationDaysSince1970_01_01
		}

        /// <summary>
        /// Evaluated inside the base constructor before the derived constructor body runs, so each
        /// override returns a fixed member.
        /// </summary>
        protected abstract Commands _Command { get; }

        protected InformationCommands(ICommunication sock)
            : base(sock)
        {
            command.Type = CommandPacket.CommandType.Information;
            command.SetCommand((byte)_Command, _Command.ToString());
        }

        protected InformationCommands(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {
            command.Type = CommandPacket.CommandType.Information;
            command.SetCommand((byte)_Command, _Command.ToString());
        }
		/// <summary>
		/// Puts the recorder serial number on the first row built by the base call when a recorder
		/// is attached; otherwise nothing is added.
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

    public class QuerySerialNumber : InformationCommands
    {
        protected override Commands _Command
        { 
            get { return Commands.QuerySerialNumber; }
        }

        /// <summary>
        /// Null until a response has been handled; after that it holds the decoded string or an
        /// empty string.
        /// </summary>
        private string _value;

        public QuerySerialNumber(ICommunication sock)
            : base(sock)
        {}

        public QuerySerialNumber(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public string SerialNumber
        {
            get { return _value; }
        }


        /// <summary>
        /// Decodes before delegating, so SerialNumber is already set when base.WholePackage runs. A
        /// status other than Good overwrites the field with an empty string, so no earlier reading
        /// is kept.
        /// </summary>
        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacket.CommandStatus.Good)
            {
                response.GetParameter(0, out _value);
            }
            else
            {
                _value = string.Empty;
            }
            return base.WholePackage();
        }
    
		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			// Appended after the base response rows.
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Serial Number: {0}", SerialNumber) });
		}
	}

	public class QueryCalibrationDaysSince1970_01_01 : InformationCommands
	{
		protected override Commands _Command
		{
			get { return Commands.QueryCalibrationDaysSince1970_01_01; }
		}

		private string _value;

		public QueryCalibrationDaysSince1970_01_01(ICommunication sock)
			: base(sock)
		{}

		public QueryCalibrationDaysSince1970_01_01(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{}

		public string CalibrationDaysSince1970_01_01
		{
			get { return _value; }
		}


		protected override CommandReceiveAction WholePackage()
		{
			if (response.Status == CommandPacket.CommandStatus.Good)
			{
				// The value arrives as text at offset 0 and is kept as a string; it is not
				// converted to a number or a date here.
				response.GetParameter(0, out _value);
			}
			else
			{
				_value = string.Empty;
			}
			return base.WholePackage();
		}
    
		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("QueryCalibrationDaysSince1970_01_01: {0}", CalibrationDaysSince1970_01_01) });
		}
	}

    public class SetSerialNumber : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.SetSerialNumber; }
        }

        private string _value;

        public SetSerialNumber(ICommunication sock)
            : base(sock)
        {}

        public SetSerialNumber(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public string SerialNumber
        {
            get { return _value; }
            set
            {
                _value = value;
                // value.Length counts characters, so the array gives one byte per character plus
                // the extra byte. A null value throws here after _value has already been assigned,
                // so the parameter is left unchanged.
                command.Parameter = new byte[value.Length + 1]; //+1 to include the terminator
                command.SetParameter(0, value);
            }
        }

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.CommandToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Serial Number: {0}", SerialNumber) });
		}
	}

	public class SetCalibrationDaysSince1970_01_01 : InformationCommands
	{
		protected override Commands _Command
		{
			get { return Commands.SetCalibrationDaysSince1970_01_01; }
		}

		private string _value;

		public SetCalibrationDaysSince1970_01_01(ICommunication sock)
			: base(sock)
		{}

		public SetCalibrationDaysSince1970_01_01(ICommunication sock, int TimeoutMillisec)
			: base(sock, TimeoutMillisec)
		{}

		public string CalibrationDaysSince1970_01_01
		{
			get { return _value; }
			set
			{
				_value = value;
				// Uses the same layout as SetSerialNumber: the text followed by one extra byte,
				// with a new array on every set.
				command.Parameter = new byte[value.Length + 1]; //+1 to include the terminator
				command.SetParameter(0, value);
			}
		}

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.CommandToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("CalibrationDaysSince1970_01_01: {0}", CalibrationDaysSince1970_01_01) });
		}
	}

    public class QueryFirmwareVersion : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.QueryFirmwareVersion; }
        }

        private string _value;

        public QueryFirmwareVersion(ICommunication sock)
            : base(sock)
        {}

        public QueryFirmwareVersion(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public string FirmwareVersion
        {
            get { return _value; }
        }

        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacket.CommandStatus.Good)
            {
                response.GetParameter(0, out _value);
            }
            else
            {
                _value = string.Empty;
            }
            return base.WholePackage();
        }

		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Firmware Version: {0}", FirmwareVersion) });
		}
	}

    public class QueryTime : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.QueryTime; }
        }

        /// <summary>
        /// Holds default(DateTime) until a response is handled.
        /// </summary>
        private DateTime _value;

        public QueryTime(ICommunication sock)
            : base(sock)
        {}

        public QueryTime(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public DateTime CurrentTime
        {
            get { return _value; }
        }

        protected override CommandReceiveAction WholePackage()
        {
            // Reset to the epoch first, so a status other than Good reports 1970-01-01 00:00:00
            // instead of the previous reading.
            _value = new DateTime(1970, 1, 1);
            UInt32 seconds = 0, microseconds = 0;
            if (response.Status == CommandPacket.CommandStatus.Good)
            {
                response.GetParameter(0, out seconds);
                // The response carries seconds at offset 0 and microseconds at offset 4, both
                // four-byte unsigned values; SetTime writes the same layout.
                response.GetParameter(4, out microseconds);
                // Integer division drops the digits below a millisecond before the add. For
                // example, seconds 86400 and microseconds 250700 give 250 ms, so the result is
                // 1970-01-02 00:00:00.250.
                _value = _value.AddMilliseconds(microseconds/1000);
                _value = _value.AddSeconds(seconds);
            }
            return base.WholePackage();
        }

		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			// The long date and long time formats follow the current culture.
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Current Time: {0}", CurrentTime.ToLongDateString() + " " + CurrentTime.ToLongTimeString()) });
		}
	}

    public class SetTime : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.SetTime; }
        }

        private DateTime _value;

        public SetTime(ICommunication sock)
            : base(sock)
        {}

        public SetTime(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public DateTime CurrentTime
        {
            get { return _value; }
            set
            {
                _value = value;
                DateTime dt = new DateTime(1970, 1, 1);
                // DateTime subtraction ignores Kind, so a local or UTC value is measured from this
                // epoch without any conversion.
                TimeSpan ts = _value - dt;
                double secs = ts.TotalSeconds;
                // The cast truncates to whole seconds, so the value must be at or after the epoch
                // for the count to fit in a UInt32.
                UInt32 seconds = (UInt32)(secs);
                // Adding 0.5 before truncating rounds the fraction to the nearest microsecond. For
                // example, 1.25 seconds gives seconds 1 and 0.25 × 1000000 + 0.5 = 250000.5, which
                // is stored as 250000.
                UInt32 microseconds = (UInt32)((secs - seconds) * 1000000 + 0.5);
                // Eight bytes: seconds at offset 0 and microseconds at offset 4, the layout
                // QueryTime reads back.
                command.Parameter = new Byte[8];
                command.SetParameter(0, seconds);
                command.SetParameter(4, microseconds);
            }
        }

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.CommandToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Current Time: {0}", CurrentTime.ToLongDateString() + " " + CurrentTime.ToLongTimeString()) });
		}
	}

	public class QueryProtocolVersion : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.QueryProtocolVersion; }
        }

        private byte _value;

        public QueryProtocolVersion(ICommunication sock)
            : base(sock)
        {}

        public QueryProtocolVersion(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public byte ProtocolVersion
        {
            get { return _value; }
        }

        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacket.CommandStatus.Good)
            {
                // A single byte at offset 0. Zero is stored when the status is not Good, so a zero
                // version also means no valid answer was received.
                response.GetParameter(0, out _value);
            }
            else
            {
                _value = 0;
            }
            return base.WholePackage();
        }

		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Firmware Version: {0}", ProtocolVersion) });
		}
	}

    public class QueryKernelVersion : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.QueryKernelVersion; }
        }

        private string _value;

        public QueryKernelVersion(ICommunication sock)
            : base(sock)
        {}

        public QueryKernelVersion(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public string KernelFirmwareVersion
        {
            get { return _value; }
        }

        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacket.CommandStatus.Good)
            {
                response.GetParameter(0, out _value);
            }
            else
            {
                _value = string.Empty;
            }
            return base.WholePackage();
        }

		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Firmware Version: {0}", KernelFirmwareVersion) });
		}
	}

    public class QueryMSPFirmwareVersion : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.QueryMSPFirmwareVersion; }
        }

        private string _value;

        public QueryMSPFirmwareVersion(ICommunication sock)
            : base(sock)
        {}

        public QueryMSPFirmwareVersion(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public string MSPFirmwareVersion
        {
            get { return _value; }
        }

        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacket.CommandStatus.Good)
            {
                response.GetParameter(0, out _value);
            }
            else
            {
                _value = string.Empty;
            }
            return base.WholePackage();
        }

		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Firmware Version: {0}", MSPFirmwareVersion) });
		}
	}

    public class QueryHttpEnable : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.QueryHttpEnable; }
        }

        private string _value;

        public QueryHttpEnable(ICommunication sock)
            : base(sock)
        {}

        public QueryHttpEnable(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public string HttpEnable
        {
            get { return _value; }
        }

        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacket.CommandStatus.Good)
            {
                // Kept as the raw text the recorder returns; it is not parsed into a bool.
                response.GetParameter(0, out _value);
            }
            else
            {
                _value = string.Empty;
            }
            return base.WholePackage();
        }

		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Http Enable: {0}", HttpEnable) });
		}
	}

    public class SetHttpEnable : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.SetHttpEnable; }
        }

        private string _value;

        public SetHttpEnable(ICommunication sock)
            : base(sock)
        {}

        public SetHttpEnable(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public string HttpEnable
        {
            get { return _value; }
            set
            {
                _value = value;
                // Uses the same text-plus-extra-byte layout as the other string setters.
                command.Parameter = new byte[value.Length + 1]; //+1 to include the terminator
                command.SetParameter(0, value);
            }
        }

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.CommandToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Http Enable: {0}", HttpEnable) });
		}
	}

    public class QuerySshEnable : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.QuerySshEnable; }
        }

        private string _value;

        public QuerySshEnable(ICommunication sock)
            : base(sock)
        {}

        public QuerySshEnable(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public string SshEnable
        {
            get { return _value; }
        }

        protected override CommandReceiveAction WholePackage()
        {
            if (response.Status == CommandPacket.CommandStatus.Good)
            {
                response.GetParameter(0, out _value);
            }
            else
            {
                _value = string.Empty;
            }
            return base.WholePackage();
        }

		public override void ResponseToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.ResponseToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Ssh Enable: {0}", SshEnable) });
		}
	}

    public class SetSshEnable : InformationCommands
    {
        protected override Commands _Command
        {
            get { return Commands.SetSshEnable; }
        }

        private string _value;

        public SetSshEnable(ICommunication sock)
            : base(sock)
        {}

        public SetSshEnable(ICommunication sock, int TimeoutMillisec)
            : base(sock, TimeoutMillisec)
        {}

        public string HttpEnable
        {
            get { return _value; }
            set
            {
                _value = value;
                // Sent under the SetSshEnable code; the text is encoded the same way as in the
                // other string setters.
                command.Parameter = new byte[value.Length + 1]; //+1 to include the terminator
                command.SetParameter(0, value);
            }
        }

		public override void CommandToString(ref System.Collections.Generic.List<System.Collections.Generic.List<string>> lines)
		{
			base.CommandToString(ref lines);
			lines.Add(new System.Collections.Generic.List<string> { string.Format("Http Enable: {0}", HttpEnable) });
		}
	}
}
