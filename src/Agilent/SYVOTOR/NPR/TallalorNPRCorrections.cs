using System;
using System.Linq;
using System.Numerics;

namespace Agilent.SYVOTOR.NPR
{
    /// <summary>
    /// Iterative corrections of the tone values until the notch is suppressed deeply enough.
    /// </summary>
    public class TallalorNPRCorrections
    {
        #region Variables
        private TallalorNPRProject project;
        #endregion

        #region Constructor
        public TallalorNPRCorrections(TallalorNPRProject project)
        {
            this.project = project;
            this.ClearAll();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Required suppression of the notch in dB.
        /// </summary>
        public double DesiredSuppression { get; set; }

        public int IterationLimit { get; set; }

        /// <summary>
        /// Leaves the tone on the carrier, where the generator leaks, out of the judgement.
        /// </summary>
        public bool IgnoreCarrier { get; set; }

        /// <summary>
        /// Corrected tone values, or null before Apply.
        /// </summary>
        internal Complex[] Tones { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Plays, measures and corrects until the measurement succeeds or IterationLimit
        /// measurements have been made.
        /// </summary>
        public TallalorNPRPerformance Apply()
        {
            TallalorNPRSignal signal = this.project.Signal;
            Complex[] ideal = signal.IdealTones();
            if (this.Tones == null || this.Tones.Length != ideal.Length)
            {
                this.Tones = (Complex[])ideal.Clone();
            }
            for (int measurements = 1; ; measurements++)
            {
                signal.DownloadAndPlay();
                Complex[] measured;
                TallalorNPRPerformance performance = this.Measure(out measured);
                if (performance.Succeeded || measurements >= this.IterationLimit)
                {
                    return performance;
                }
                int[] counted = Enumerable.Range(0, ideal.Length).Where(this.Counts).ToArray();
                int[] outside = counted.Where(k => !signal.IsInNotch(k)).ToArray();
                Complex gain = outside.Aggregate(Complex.Zero, (sum, k) => sum + measured[k] / ideal[k]) / outside.Length;
                foreach (int k in counted)
                {
                    this.Tones[k] -= (measured[k] - gain * ideal[k]) / gain;
                }
            }
        }

        /// <summary>
        /// Measures what is playing now.
        /// </summary>
        public TallalorNPRPerformance Verify()
        {
            Complex[] measured;
            return this.Measure(out measured);
        }

        /// <summary>
        /// Drops the corrected tones, so the signal plays its ideal tones again.
        /// </summary>
        public void Clear()
        {
            this.Tones = null;
        }

        /// <summary>
        /// Clear, and the settings back to their defaults.
        /// </summary>
        public void ClearAll()
        {
            this.Clear();
            this.DesiredSuppression = 50;
            this.IterationLimit = 10;
            this.IgnoreCarrier = false;
        }

        /// <summary>
        /// Reads one waveform period from the analyzer and takes each tone out of it.
        /// </summary>
        internal TallalorNPRPerformance Measure(out Complex[] measured)
        {
            TallalorNPRSignal signal = this.project.Signal;
            Complex[] iq = this.project.SpectrumAnalyzer.ReadIQ(signal.Frequency, signal.ARBSampleClock, signal.WaveformLength);
            measured = new Complex[signal.ToneCount];
            double[] frequencies = new double[measured.Length];
            double[] powers = new double[measured.Length];
            for (int k = 0; k < measured.Length; k++)
            {
                for (int n = 0; n < iq.Length; n++)
                {
                    measured[k] += iq[n] * Complex.Conjugate(signal.ToneAt(k, n));
                }
                measured[k] /= iq.Length;
                frequencies[k] = signal.Frequency + signal.ToneOffset(k);
                powers[k] = TallalorNPRSpectrumAnalyzer.ToDbm(measured[k].Magnitude * measured[k].Magnitude);
            }
            int[] counted = Enumerable.Range(0, measured.Length).Where(this.Counts).ToArray();
            double[] notched = counted.Where(signal.IsInNotch).Select(k => powers[k]).ToArray();
            double outside = 10 * Math.Log10(counted.Where(k => !signal.IsInNotch(k)).Average(k => Math.Pow(10, powers[k] / 10)));
            return new TallalorNPRPerformance(frequencies, powers, notched.Length == 0 || outside - notched.Max() >= this.DesiredSuppression);
        }

        /// <summary>
        /// Whether tone k is judged and corrected: not the carrier tone under IgnoreCarrier.
        /// </summary>
        private bool Counts(int k)
        {
            return !(this.IgnoreCarrier && this.project.Signal.ToneOffset(k) == 0);
        }
        #endregion
    }
}
