/*
 * Declares the read-only COM view of one corrections result: a success flag, a point count, and
 * indexed frequency and power getters. The range of indices accepted is decided by the object
 * behind it.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [Guid("42448F46-1C2A-4b04-8F3B-924DFB8FA64A"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITallalorNPRPerformance
    {
        [DispId(0x61020000)]
        bool Succeeded { get; }

        [DispId(0x61020001)]
        int Count { get; }

        [DispId(0x61020002)]
        double GetFrequency(int i);

        [DispId(0x61020003)]
        double GetPower(int i);
    }
}
