using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Agilent.SYVOTOR.NPR
{
    /// <summary>
    /// An instrument driven by SCPI text commands over one TCP connection, opened on first use.
    /// </summary>
    public abstract class TallalorNPRInstrument
    {
        #region Variables
        private string address = "";
        private TcpClient client;
        private StreamReader reader;

        /// <summary>
        /// Supported models, each with the lowest firmware revision that works.
        /// </summary>
        private IReadOnlyDictionary<string, string> supportedModels;
        #endregion

        #region Constructor
        protected TallalorNPRInstrument(IReadOnlyDictionary<string, string> supportedModels)
        {
            this.supportedModels = supportedModels;
        }
        #endregion

        #region Properties
        /// <summary>
        /// VISA socket resource string TCPIP0::&lt;host&gt;::&lt;port&gt;::SOCKET; a new value closes
        /// the connection to the old one.
        /// </summary>
        public string Address
        {
            get { return this.address; }
            set
            {
                this.client?.Dispose();
                this.client = null;
                this.address = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Throws unless the instrument at Address answers *IDN?.
        /// </summary>
        public void TestIO()
        {
            this.Identity();
        }

        public bool IsModelSupported()
        {
            return this.supportedModels.ContainsKey(this.Identity()[1]);
        }

        public bool HasCompatibleFirmware()
        {
            string[] identity = this.Identity();
            string minimum;
            return this.supportedModels.TryGetValue(identity[1], out minimum) && string.CompareOrdinal(identity[3], minimum) >= 0;
        }

        /// <summary>
        /// Sends one command line; a block is appended as an IEEE 488.2 definite-length block.
        /// </summary>
        internal void Write(string command, byte[] block = null)
        {
            Stream stream = this.Connect().BaseStream;
            if (block != null)
            {
                string length = block.Length.ToString(CultureInfo.InvariantCulture);
                command += "#" + length.Length.ToString(CultureInfo.InvariantCulture) + length;
            }
            stream.Write(Encoding.ASCII.GetBytes(command));
            stream.Write(block ?? Array.Empty<byte>());
            stream.WriteByte((byte)'\n');
        }

        internal string Query(string command)
        {
            this.Write(command);
            return this.reader.ReadLine() ?? throw new IOException("No answer from " + this.address);
        }

        private string[] Identity()
        {
            return this.Query("*IDN?").Split(',').Select(field => field.Trim()).ToArray();
        }

        private StreamReader Connect()
        {
            if (this.client == null)
            {
                string[] parts = (this.address ?? "").Split("::");
                if (parts.Length != 4 || !parts[0].StartsWith("TCPIP", StringComparison.OrdinalIgnoreCase) || !parts[3].Equals("SOCKET", StringComparison.OrdinalIgnoreCase))
                {
                    throw new FormatException("Not a TCPIP0::<host>::<port>::SOCKET address: '" + this.address + "'");
                }
                this.client = new TcpClient(parts[1], int.Parse(parts[2], CultureInfo.InvariantCulture)) { NoDelay = true, ReceiveTimeout = 10000 };
                this.reader = new StreamReader(this.client.GetStream(), Encoding.ASCII);
            }
            return this.reader;
        }
        #endregion
    }
}
