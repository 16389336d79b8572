/*
 * Declares the COM root object. Scripts reach the signal, corrections, signal generator and
 * spectrum analyzer through its four properties, and manage project files with New, Save, SaveAs
 * and Open. DispIds are scoped per interface, so reusing 0x61020000 here and in the other
 * interfaces does not clash.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [Guid("6185C94B-2014-46cd-A29E-5CA3C605335B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITallalorNPRProject
    {
        [DispId(0x61020000)]
        ITallalorNPRSignal Signal { get; }

        [DispId(0x61020001)]
        ITallalorNPRCorrections Corrections { get; }

        [DispId(0x61020002)]
        ITallalorNPRSignalGenerator SignalGenerator { get; }

        [DispId(0x61020003)]
        ITallalorNPRSpectrumAnalyzer SpectrumAnalyzer { get; }

        [DispId(0x61020004)]
        void New();

        [DispId(0x61020005)]
        void Save();

        [DispId(0x61020006)]
        void SaveAs(string filename);

        [DispId(0x61020007)]
        void Open(string filename);
    }
}
