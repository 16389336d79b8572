/*
 * Declares the COM contract for the spectrum analyzer: an Address, an I/O test, and boolean checks
 * for model, firmware, RF connection and RF reference.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [Guid("7D1E77E6-4487-4eb6-A390-20E86737D937"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITallalorNPRSpectrumAnalyzer
    {
        [DispId(0x61020000)]
        void TestIO();

        [DispId(0x61020001)]
        bool IsModelSupported();

        [DispId(0x61020002)]
        bool HasCompatibleFirmware();

        [DispId(0x61020003)]
        bool HasRFConnection();

        [DispId(0x61020004)]
        bool HasRFReference();

        [DispId(0x61020005)]
        string Address { get; set; }
    }
}
