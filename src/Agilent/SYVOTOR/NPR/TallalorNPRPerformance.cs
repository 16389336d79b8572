using System;

namespace Agilent.SYVOTOR.NPR
{
    /// <summary>
    /// A finished measurement: the RF frequency and measured power of each tone.
    /// </summary>
    public class TallalorNPRPerformance
    {
        #region Variables
        private double[] frequencies;
        private double[] powers;
        #endregion

        #region Constructor
        internal TallalorNPRPerformance(double[] frequencies, double[] powers, bool succeeded)
        {
            this.frequencies = frequencies;
            this.powers = powers;
            this.Succeeded = succeeded;
        }
        #endregion

        #region Methods
        /// <summary>
        /// RF frequency of tone i in Hz.
        /// </summary>
        public double GetFrequency(int i)
        {
            return this.frequencies[i];
        }

        /// <summary>
        /// Measured power of tone i in dBm.
        /// </summary>
        public double GetPower(int i)
        {
            return this.powers[i];
        }
        #endregion

        #region Properties
        public bool Succeeded { get; private set; }

        public int Count
        {
            get { return this.frequencies.Length; }
        }
        #endregion
    }
}
