/*
 * Wraps one internal performance result so COM clients can read it. The success flag, count and
 * indexed frequency and power lookups are all forwarded to that result without change.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [ClassInterface(ClassInterfaceType.None), Guid("BC429F95-F82D-4b95-AC1E-BABAA354F516")]
    public class TallalorNPRPerformance : ITallalorNPRPerformance
    {
        #region Variables
        /// <summary>
        /// This is the internal result handed in by TallalorNPRCorrections.Apply or Verify, and it
        /// is read-only from this side.
        /// </summary>
        private Agilent.SYVOTOR.NPR.TallalorNPRPerformance performance;
        #endregion

        #region Constructor
        /// <summary>
        /// Internal, so the only way to get an instance is from the corrections wrapper.
        /// </summary>
        internal TallalorNPRPerformance(Agilent.SYVOTOR.NPR.TallalorNPRPerformance performance)
        {
            this.performance = performance;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The index is passed through unchecked, so an out-of-range index fails or succeeds
        /// exactly as the inner GetFrequency decides. GetPower below works the same way.
        /// </summary>
        public double GetFrequency(int i)
        {
            return this.performance.GetFrequency(i);
        }

        public double GetPower(int i)
        {
            return this.performance.GetPower(i);
        }
        #endregion        

        #region Properties
        public bool Succeeded
        {
            get { return this.performance.Succeeded; }
        }

        public int Count
        {
            get { return this.performance.Count; }
        }
        #endregion
    }
}
