/*
 * Exposes the internal spectrum analyzer to COM clients. It forwards the I/O test, four capability
 * checks and Address to one inner object. Apart from holding that reference, it keeps no state.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [ClassInterface(ClassInterfaceType.None), Guid("4B6E2987-237D-401b-8948-77A95F791A9C")]
    public class TallalorNPRSpectrumAnalyzer : ITallalorNPRSpectrumAnalyzer
    {
        #region Variables
        /// <summary>
        /// This is the project's analyzer object, supplied by its SpectrumAnalyzer property and
        /// never reassigned.
        /// </summary>
        private Agilent.SYVOTOR.NPR.TallalorNPRSpectrumAnalyzer sa;
        #endregion

        #region Constructor
        /// <summary>
        /// Internal, so the project is the only source of these wrappers.
        /// </summary>
        internal TallalorNPRSpectrumAnalyzer(Agilent.SYVOTOR.NPR.TallalorNPRSpectrumAnalyzer sa)
        {
            this.sa = sa;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Exceptions from the inner I/O test are not caught and pass straight to the COM caller.
        /// </summary>
        public void TestIO()
        {
            this.sa.TestIO();
        }

        public bool IsModelSupported()
        {
            return this.sa.IsModelSupported();
        }

        public bool HasCompatibleFirmware()
        {
            return this.sa.HasCompatibleFirmware();
        }

        /// <summary>
        /// Returns the inner result unchanged, with no caching. HasRFReference below follows the
        /// same pattern.
        /// </summary>
        public bool HasRFConnection()
        {
            return this.sa.HasRFConnection();
        }

        public bool HasRFReference()
        {
            return this.sa.HasRFReference();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Stored on the shared inner analyzer, so every wrapper over it reads the same address.
        /// </summary>
        public string Address
        {
            get { return this.sa.Address; }
            set { this.sa.Address = value; }
        }
        #endregion
    }
}
