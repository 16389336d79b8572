using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using static System.FormattableString;

namespace Agilent.SYVOTOR.NPR
{
    /// <summary>
    /// RF signal generator with an arbitrary-waveform player (ARB).
    /// </summary>
    public class TallalorNPRSignalGenerator : TallalorNPRInstrument
    {
        #region Variables
        /// <summary>
        /// *OPT? code of the NPR software licence.
        /// </summary>
        public const string SoftwareOption = "NPR";

        private static readonly string[] ARBOptions = { "601", "602", "651", "652", "654" };
        #endregion

        #region Constructor
        public TallalorNPRSignalGenerator()
            : base(new Dictionary<string, string> { { "E4438C", "C.05.00" }, { "N5182A", "A.01.50" } })
        {
        }
        #endregion

        #region Methods
        public void Stop()
        {
            this.Write(":RAD:ARB:STAT OFF");
            this.Write(":OUTP OFF");
        }

        public bool HasARB()
        {
            return this.Options().Intersect(ARBOptions).Any();
        }

        public bool HasSoftwareOption()
        {
            return this.Options().Contains(SoftwareOption);
        }

        /// <summary>
        /// Stores interleaved I,Q samples as the ARB waveform of the given name.
        /// </summary>
        internal void Download(string name, short[] iq)
        {
            byte[] data = new byte[iq.Length * 2];
            for (int i = 0; i < iq.Length; i++)
            {
                BinaryPrimitives.WriteInt16BigEndian(data.AsSpan(2 * i), iq[i]);
            }
            this.Write(":MMEM:DATA \"WFM1:" + name + "\",", data);
        }

        /// <summary>
        /// Plays a downloaded waveform and waits until the generator has settled.
        /// </summary>
        internal void Play(string name, double sampleClock, double frequency, double amplitude)
        {
            this.Write(Invariant($":RAD:ARB:SCL:RATE {sampleClock}"));
            this.Write(Invariant($":FREQ {frequency}"));
            this.Write(Invariant($":POW {amplitude}"));
            this.Write(":RAD:ARB:WAV \"WFM1:" + name + "\"");
            this.Write(":RAD:ARB:STAT ON");
            this.Write(":OUTP ON");
            this.Query("*OPC?");
        }

        private IEnumerable<string> Options()
        {
            return this.Query("*OPT?").Split(',').Select(option => option.Trim(' ', '"'));
        }
        #endregion
    }
}
