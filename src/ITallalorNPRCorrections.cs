/*
 * Declares the COM contract for running and checking corrections. Apply and Verify each return a
 * performance result, and the three properties tune the run. Being dual, it can be called through
 * IDispatch by these DispIds or bound early through its vtable.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [Guid("CE47A306-9D4A-40fc-AF46-AFD290780897"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITallalorNPRCorrections
    {
        [DispId(0x61020000)]
        TallalorNPRPerformance Apply();

        [DispId(0x61020001)]
        TallalorNPRPerformance Verify();

        [DispId(0x61020002)]
        void Clear();

        [DispId(0x61020003)]
        double DesiredSuppression { get; set; }

        [DispId(0x61020004)]
        int IterationLimit { get; set; }

        [DispId(0x61020005)]
        bool IgnoreCarrier { get; set; }

        [DispId(0x61020006)]
        void ClearAll();
    }
}
