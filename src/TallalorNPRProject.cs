/*
 * Serves as the COM entry point. Creating it builds one internal project, and every other wrapper
 * in this namespace is reached through its properties. Each property read creates a new thin
 * wrapper around the matching inner object. Several wrappers can therefore share one inner object
 * and see each other's changes. File commands go straight to the inner project.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    /// <summary>
    /// COM-visible wrapper around the internal project; ClassInterfaceType.None means clients bind
    /// only through ITallalorNPRProject, so the GUID and interface must stay stable for existing
    /// scripts.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("24EB7B13-2C51-4c4e-8320-375E810036F9")]
    public class TallalorNPRProject : ITallalorNPRProject
    {
        #region Variables
        /// <summary>
        /// Assigned in the constructor before any member can run, so the null initializer is never
        /// what the other members see.
        /// </summary>
        private Agilent.SYVOTOR.NPR.TallalorNPRProject project = null;
        #endregion

        #region Constructor
        /// <summary>
        /// This is the only public constructor among the wrapper classes, so COM activation of the
        /// project is where a client's object graph starts.
        /// </summary>
        public TallalorNPRProject()
        {
            project = new Agilent.SYVOTOR.NPR.TallalorNPRProject();
        }
        #endregion

        #region Properties
        /// <summary>
        /// A new wrapper is allocated on every read, so `p.Signal` read twice yields two distinct
        /// COM objects over the same inner signal. Each wrapper keeps the inner object it got when
        /// the property was read.
        /// </summary>
        public ITallalorNPRSignal Signal
        {
            get { return new TallalorNPRSignal(this.project.Signal); }
        }

        public ITallalorNPRCorrections Corrections
        {
            get { return new TallalorNPRCorrections(this.project.Corrections); }
        }

        public ITallalorNPRSignalGenerator SignalGenerator
        {
            get { return new TallalorNPRSignalGenerator(this.project.SignalGenerator); }
        }

        public ITallalorNPRSpectrumAnalyzer SpectrumAnalyzer
        {
            get { return new TallalorNPRSpectrumAnalyzer(this.project.SpectrumAnalyzer); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Delegates directly. Wrappers handed out earlier still hold the inner objects they
        /// captured at read time.
        /// </summary>
        public void New()
        {
            this.project.New();
        }

        /// <summary>
        /// The filename string is passed as given, so empty or invalid paths are handled by the
        /// inner Open. SaveAs treats its filename the same way.
        /// </summary>
        public void Open(string filename)
        {
            this.project.Open(filename);
        }

        public void Save()
        {
            this.project.Save();
        }

        public void SaveAs(string filename)
        {
            this.project.SaveAs(filename);
        }
        #endregion
    }
}
