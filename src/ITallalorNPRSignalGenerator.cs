/*
 * Declares the COM contract for the signal generator: an Address, a stop command, an I/O test, and
 * four boolean capability checks covering model, firmware, ARB and software option. Clients can
 * run these checks before playing a signal.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [Guid("2B6D88CF-C38A-4712-8F12-A4A55AD7700B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITallalorNPRSignalGenerator
    {
        [DispId(0x61020000)]
        void Stop();

        [DispId(0x61020001)]
        void TestIO();

        [DispId(0x61020002)]
        bool IsModelSupported();

        [DispId(0x61020003)]
        bool HasCompatibleFirmware();

        [DispId(0x61020004)]
        bool HasARB();

        [DispId(0x61020005)]
        bool HasSoftwareOption();

        [DispId(0x61020006)]
        string Address { get; set; }
    }
}
