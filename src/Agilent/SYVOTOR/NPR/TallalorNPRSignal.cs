/*
 * Describes a comb of tones around the carrier whose tones inside a notch are zero, and turns it
 * into scaled 16-bit IQ samples for the generator. ToneOffset places tone k at (k − ToneCount/2)
 * spacings plus FrequencyShift. IsInNotch, ToneAt and IdealTones all build on it, and the
 * corrections code uses the same three to measure and adjust tones. DownloadAndPlay plays the
 * corrections' tones only while their count matches ToneCount, so changing ToneCount makes it fall
 * back to the ideal tones. Phases come from a Random seeded with PhaseSeed, so equal settings give
 * equal phases.
 */
using System;
using System.Linq;
using System.Numerics;

namespace Agilent.SYVOTOR.NPR
{
    /// <summary>
    /// Multitone NPR signal: a comb of ToneCount tones with a notch, played from the ARB.
    /// </summary>
    public class TallalorNPRSignal
    {
        #region Enums
        /// <summary>
        /// Constant has no case in IdealTones, so every phase stays at zero.
        /// </summary>
        public enum PhaseDistributionMode
        {
            Constant,
            Random,
            Parabolic
        }
        #endregion

        #region Variables
        private TallalorNPRProject project;
        #endregion

        #region Constructor
        public TallalorNPRSignal(TallalorNPRProject project)
        {
            this.project = project;
        }
        #endregion

        #region Properties
        public int ToneCount { get; set; } = 100;

        public double ToneSpacing { get; set; } = 100e3;

        /// <summary>
        /// For example, 64 tones spaced 200 kHz give 12.8 MHz.
        /// </summary>
        public double NoiseBandwidth
        {
            get { return this.ToneCount * this.ToneSpacing; }
        }

        public PhaseDistributionMode PhaseDistribution { get; set; } = PhaseDistributionMode.Random;

        public int PhaseSeed { get; set; } = 1;

        public double ARBSampleClock { get; set; } = 100e6;

        public double NotchWidth { get; set; } = 1e6;

        public double NotchCenter { get; set; } = 0;

        public double Frequency { get; set; } = 1e9;

        public double Amplitude { get; set; } = -10;

        public double FrequencyShift { get; set; } = 0;

        public double SignalPathGain { get; set; } = 0;

        public string WaveformName { get; set; } = "NPR";

        /// <summary>
        /// Samples in one period of the comb.
        /// </summary>
        internal int WaveformLength
        {
            // With the defaults, 100e6 / 100e3 gives 1000 samples; 200 kHz spacing gives 500. A
            // ratio that is not whole is rounded to the nearest sample count.
            get { return (int)Math.Round(this.ARBSampleClock / this.ToneSpacing); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds the waveform from the corrected tones, or the ideal ones when none fit, and plays
        /// it on the project's generator.
        /// </summary>
        public void DownloadAndPlay()
        {
            // Every offset must lie within half the sample clock. With 100 tones spaced 100 kHz
            // they run from −5 MHz to +4.9 MHz, far inside ±50 MHz.
            if (Enumerable.Range(0, this.ToneCount).Any(k => Math.Abs(this.ToneOffset(k)) > this.ARBSampleClock / 2))
            {
                throw new InvalidOperationException("The tones span more than the ARB sample clock allows.");
            }
            Complex[] tones = this.project.Corrections.Tones;
            // Corrected tones sized for another ToneCount are not used; the ideal comb plays
            // instead.
            if (tones == null || tones.Length != this.ToneCount)
            {
                tones = this.IdealTones();
            }
            Complex[] samples = new Complex[this.WaveformLength];
            for (int n = 0; n < samples.Length; n++)
            {
                for (int k = 0; k < tones.Length; k++)
                {
                    // Direct sum over all tones for every sample, so the cost grows as
                    // WaveformLength × ToneCount.
                    samples[n] += tones[k] * this.ToneAt(k, n);
                }
            }
            // The peak is the largest |I| or |Q|, so after scaling that component lands on ±32767
            // and no value overflows a short.
            double peak = samples.Max(v => Math.Max(Math.Abs(v.Real), Math.Abs(v.Imaginary)));
            // The samples are interleaved as I, Q, I, Q, which is the layout Download writes out
            // as 16-bit big-endian pairs.
            short[] iq = samples.SelectMany(v => new[] { (short)Math.Round(v.Real * 32767 / peak), (short)Math.Round(v.Imaginary * 32767 / peak) }).ToArray();
            this.project.SignalGenerator.Download(this.WaveformName, iq);
            this.project.SignalGenerator.Play(this.WaveformName, this.ARBSampleClock, this.Frequency, this.Amplitude);
        }

        /// <summary>
        /// Baseband offset of tone k from the carrier, in Hz.
        /// </summary>
        internal double ToneOffset(int k)
        {
            // The integer division centres the comb. For 64 tones spaced 200 kHz, k = 0 gives −6.4
            // MHz and k = 63 gives +6.2 MHz; for 5 tones the offsets are −2 to +2 spacings.
            return this.FrequencyShift + (k - this.ToneCount / 2) * this.ToneSpacing;
        }

        internal bool IsInNotch(int k)
        {
            // FrequencyShift cancels out, so the notch sits at NotchCenter relative to the
            // unshifted comb. For 64 tones spaced 200 kHz with a 2 MHz notch, |k − 32| < 5 holds
            // for k = 28 to 36, which is 9 tones.
            return Math.Abs(this.ToneOffset(k) - this.FrequencyShift - this.NotchCenter) < this.NotchWidth / 2;
        }

        /// <summary>
        /// exp(j 2 pi f_k n / ARBSampleClock): tone k at sample n.
        /// </summary>
        internal Complex ToneAt(int k, int n)
        {
            // The phase advances by 2π·offset/clock per sample, so over WaveformLength samples
            // each tone runs a whole number of cycles when the clock divided by the spacing is a
            // whole number.
            return Complex.FromPolarCoordinates(1, 2 * Math.PI * this.ToneOffset(k) * n / this.ARBSampleClock);
        }

        /// <summary>
        /// Unit tones at their phases, zero in the notch.
        /// </summary>
        internal Complex[] IdealTones()
        {
            // In Random mode a phase is drawn for every tone, notched ones included, so a change
            // of notch leaves the phases of the other tones the same.
            Random random = new Random(this.PhaseSeed);
            Complex[] tones = new Complex[this.ToneCount];
            for (int k = 0; k < tones.Length; k++)
            {
                double phase = 0;
                switch (this.PhaseDistribution)
                {
                    case PhaseDistributionMode.Random: phase = random.NextDouble() * 2 * Math.PI; break;
                    // For example, with 64 tones, k = 8 gives π·64/64 = π.
                    case PhaseDistributionMode.Parabolic: phase = Math.PI * k * k / this.ToneCount; break;
                }
                tones[k] = this.IsInNotch(k) ? Complex.Zero : Complex.FromPolarCoordinates(1, phase);
            }
            return tones;
        }
        #endregion
    }
}
