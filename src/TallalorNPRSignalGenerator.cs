/*
 * Exposes the internal signal generator to COM clients. Stop, the I/O test, the four capability
 * checks and Address all forward to one inner object. The boolean results are returned unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [ClassInterface(ClassInterfaceType.None), Guid("70535DBB-6AF1-467a-BD91-4065BA48A3AF")]
    public class TallalorNPRSignalGenerator : ITallalorNPRSignalGenerator
    {
        #region Variables
        /// <summary>
        /// This is the project's own generator object, handed over by the project's SignalGenerator
        /// property. Because it is shared, Address set through one wrapper is seen by any other
        /// wrapper over it.
        /// </summary>
        private Agilent.SYVOTOR.NPR.TallalorNPRSignalGenerator sg;
        #endregion

        #region Constructor
        /// <summary>
        /// Internal, so only the project creates these wrappers.
        /// </summary>
        internal TallalorNPRSignalGenerator(Agilent.SYVOTOR.NPR.TallalorNPRSignalGenerator sg)
        {
            this.sg = sg;
        }
        #endregion

        #region Methods
        public void Stop()
        {
            this.sg.Stop();
        }

        /// <summary>
        /// Any exception raised by the inner TestIO propagates to the caller unchanged; none is
        /// caught here.
        /// </summary>
        public void TestIO()
        {
            this.sg.TestIO();
        }

        /// <summary>
        /// This and the other three checks carry no state of their own, so each call asks the inner
        /// object again.
        /// </summary>
        public bool IsModelSupported()
        {
            return sg.IsModelSupported();
        }

        public bool HasCompatibleFirmware()
        {
            return sg.HasCompatibleFirmware();
        }

        public bool HasARB()
        {
            return sg.HasARB();
        }

        public bool HasSoftwareOption()
        {
            return sg.HasSoftwareOption();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The address string is stored on the inner generator without validation. An empty or null
        /// value is accepted here and left to the inner object.
        /// </summary>
        public string Address
        {
            get { return this.sg.Address; }
            set { this.sg.Address = value; }
        }
        #endregion
    }
}
