using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using static System.FormattableString;

namespace Agilent.SYVOTOR.NPR
{
    /// <summary>
    /// Spectrum analyzer that captures IQ samples of what the project's signal puts out.
    /// </summary>
    public class TallalorNPRSpectrumAnalyzer : TallalorNPRInstrument
    {
        #region Variables
        private TallalorNPRProject project;
        #endregion

        #region Constructor
        public TallalorNPRSpectrumAnalyzer(TallalorNPRProject project)
            : base(new Dictionary<string, string> { { "E4440A", "A.10.00" }, { "N9020A", "A.02.00" } })
        {
            this.project = project;
        }
        #endregion

        #region Methods
        /// <summary>
        /// True when the analyzer is locked to the external 10 MHz reference.
        /// </summary>
        public bool HasRFReference()
        {
            return this.Query(":ROSC:SOUR?").Trim().Equals("EXT", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the mean power seen is within 10 dB of what the signal should arrive with.
        /// </summary>
        public bool HasRFConnection()
        {
            TallalorNPRSignal signal = this.project.Signal;
            Complex[] iq = this.ReadIQ(signal.Frequency, signal.ARBSampleClock, signal.WaveformLength);
            double power = ToDbm(iq.Average(v => v.Magnitude * v.Magnitude));
            return Math.Abs(power - (signal.Amplitude + signal.SignalPathGain)) <= 10;
        }

        /// <summary>
        /// Captures complex samples in volts.
        /// </summary>
        internal Complex[] ReadIQ(double center, double sampleRate, int points)
        {
            this.Write(Invariant($":FREQ:CENT {center}"));
            this.Write(Invariant($":WAV:SRAT {sampleRate}"));
            this.Write(Invariant($":WAV:POIN {points}"));
            double[] values = this.Query(":READ:WAV0?").Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            Complex[] iq = new Complex[values.Length / 2];
            for (int i = 0; i < iq.Length; i++)
            {
                iq[i] = new Complex(values[2 * i], values[2 * i + 1]);
            }
            return iq;
        }

        /// <summary>
        /// Power in dBm of a squared voltage across 50 ohm.
        /// </summary>
        internal static double ToDbm(double squaredVolts)
        {
            return 10 * Math.Log10(squaredVolts / 50 * 1000);
        }
        #endregion
    }
}
