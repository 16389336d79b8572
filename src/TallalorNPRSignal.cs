/*
 * Adapts the internal signal object to the COM signal contract. Most properties and
 * DownloadAndPlay are straight pass-throughs to that object. PhaseDistribution is the exception:
 * it translates between the public COM enum and the inner mode enum by member name rather than by
 * numeric value. Either enum can then change its numbering without breaking the other. Unknown
 * values in either direction fall back to Random.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [ClassInterface(ClassInterfaceType.None), Guid("FF7813E6-F7FF-4676-A39D-E81858F0E315")]
    public class TallalorNPRSignal : ITallalorNPRSignal
    {
        #region Variables
        /// <summary>
        /// Supplied by the project's Signal property and never replaced, so all settings are stored
        /// in this inner object.
        /// </summary>
        private Agilent.SYVOTOR.NPR.TallalorNPRSignal signal;
        #endregion

        #region Constructor
        /// <summary>
        /// Internal, so clients obtain instances only through the project.
        /// </summary>
        internal TallalorNPRSignal(Agilent.SYVOTOR.NPR.TallalorNPRSignal signal)
        {
            this.signal = signal;
        }
        #endregion

        #region Methods
        public void DownloadAndPlay()
        {
            this.signal.DownloadAndPlay();
        }
        #endregion

        #region Properties
        public int ToneCount
        {
            get { return this.signal.ToneCount; }
            set { this.signal.ToneCount = value; }
        }

        public double ToneSpacing
        {
            get { return this.signal.ToneSpacing; }
            set { this.signal.ToneSpacing = value; }
        }

        public double NoiseBandwidth
        {
            get { return this.signal.NoiseBandwidth; }
        }

        /// <summary>
        /// The getter and setter are symmetric for the three named modes, so reading back after
        /// writing Constant, Random or Parabolic returns the same value.
        /// </summary>
        public TallalorNPRPhaseDistributionType PhaseDistribution
        {
            get
            {
                // If the inner mode holds a value outside the three named cases, the COM client
                // reads Random rather than an undefined enum value.
                switch (this.signal.PhaseDistribution)
                {
                    case Agilent.SYVOTOR.NPR.TallalorNPRSignal.PhaseDistributionMode.Constant: return TallalorNPRPhaseDistributionType.Constant;
                    case Agilent.SYVOTOR.NPR.TallalorNPRSignal.PhaseDistributionMode.Random: return TallalorNPRPhaseDistributionType.Random;
                    case Agilent.SYVOTOR.NPR.TallalorNPRSignal.PhaseDistributionMode.Parabolic: return TallalorNPRPhaseDistributionType.Parabolic;
                    default: return TallalorNPRPhaseDistributionType.Random;
                }
            }
            set
            {
                // COM clients can pass any integer for an enum. For example, a script sending 7
                // matches no case, hits the default branch, and stores Random, so a following read
                // returns Random instead of 7.
                switch (value)
                {
                    case TallalorNPRPhaseDistributionType.Constant:
                        this.signal.PhaseDistribution = Agilent.SYVOTOR.NPR.TallalorNPRSignal.PhaseDistributionMode.Constant;
                        break;
                    case TallalorNPRPhaseDistributionType.Random:
                        this.signal.PhaseDistribution = Agilent.SYVOTOR.NPR.TallalorNPRSignal.PhaseDistributionMode.Random;
                        break;
                    case TallalorNPRPhaseDistributionType.Parabolic:
                        this.signal.PhaseDistribution = Agilent.SYVOTOR.NPR.TallalorNPRSignal.PhaseDistributionMode.Parabolic;
                        break;
                    default:
                        this.signal.PhaseDistribution = Agilent.SYVOTOR.NPR.TallalorNPRSignal.PhaseDistributionMode.Random;
                        break;
                }
            }
        }

        /// <summary>
        /// Pass-through. Whether the seed affects the output for Constant or Parabolic is decided
        /// by the inner signal.
        /// </summary>
        public int PhaseSeed
        {
            get { return this.signal.PhaseSeed; }
            set { this.signal.PhaseSeed = value; }
        }

        public double ARBSampleClock
        {
            get { return this.signal.ARBSampleClock; }
            set { this.signal.ARBSampleClock = value; }
        }

        public double NotchWidth
        {
            get { return this.signal.NotchWidth; }
            set { this.signal.NotchWidth = value; }
        }

        public double NotchCenter
        {
            get { return this.signal.NotchCenter; }
            set { this.signal.NotchCenter = value; }
        }

        public double Frequency
        {
            get { return this.signal.Frequency; }
            set { this.signal.Frequency = value; }
        }

        public double Amplitude
        {
            get { return this.signal.Amplitude; }
            set { this.signal.Amplitude = value; }
        }

        public double FrequencyShift
        {
            get { return this.signal.FrequencyShift; }
            set { this.signal.FrequencyShift = value; }
        }

        public double SignalPathGain
        {
            get { return this.signal.SignalPathGain; }
            set { this.signal.SignalPathGain = value; }
        }

        /// <summary>
        /// Null or empty names are forwarded as given, with no check at this layer.
        /// </summary>
        public string WaveformName
        {
            get { return this.signal.WaveformName; }
            set { this.signal.WaveformName = value; }
        }
        #endregion
    }
}
