/*
 * Forwards every corrections call and property to one internal corrections object. Only the
 * results of Apply and Verify are transformed: each is wrapped in a new COM performance object
 * before it is returned.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    /// <summary>
    /// COM facade over the internal corrections object; Apply and Verify wrap their results so
    /// callers see only ITallalorNPRPerformance.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("4CBD96E8-A784-400e-AB76-5B3C536B73E3")]
    public class TallalorNPRCorrections : ITallalorNPRCorrections
    {
        #region Variables
        /// <summary>
        /// Every member delegates to this object. It is set once in the constructor and never
        /// reassigned, so all state lives there.
        /// </summary>
        private Agilent.SYVOTOR.NPR.TallalorNPRCorrections corrections;
        #endregion

        #region Constructor
        /// <summary>
        /// Being internal, COM clients cannot create this directly. They get it from the project's
        /// Corrections property, which passes in the project's own corrections object.
        /// </summary>
        internal TallalorNPRCorrections(Agilent.SYVOTOR.NPR.TallalorNPRCorrections corrections)
        {
            this.corrections = corrections;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each call builds a fresh performance wrapper around whatever the inner Apply returns, so
        /// two calls give two independent result objects.
        /// </summary>
        public TallalorNPRPerformance Apply()
        {
            return new TallalorNPRPerformance(this.corrections.Apply());
        }

        public TallalorNPRPerformance Verify()
        {
            return new TallalorNPRPerformance(this.corrections.Verify());
        }

        public void Clear()
        {
            this.corrections.Clear();
        }

        public void ClearAll()
        {
            this.corrections.ClearAll();
        }
        #endregion

        #region Properties
        /// <summary>
        /// No range checking happens here. Any value, including zero or a negative one, reaches the
        /// inner object unchanged, as it does for IterationLimit and IgnoreCarrier.
        /// </summary>
        public double DesiredSuppression
        {
            get { return this.corrections.DesiredSuppression; }
            set { this.corrections.DesiredSuppression = value; }
        }

        public int IterationLimit
        {
            get { return this.corrections.IterationLimit; }
            set { this.corrections.IterationLimit = value; }
        }

        public bool IgnoreCarrier
        {
            get { return this.corrections.IgnoreCarrier; }
            set { this.corrections.IgnoreCarrier = value; }
        }
        #endregion
    }
}
