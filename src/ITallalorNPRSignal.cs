/*
 * Declares the COM contract for the test signal. It exposes settings for tone count and spacing,
 * phase distribution and seed, ARB sample clock, notch, carrier frequency, amplitude, shift, path
 * gain and waveform name. DownloadAndPlay acts on those settings. NoiseBandwidth has only a
 * getter, so clients can read it but not set it.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.SYVOTOR.NPR.CCWAPI
{
    [Guid("22C725FE-F555-47da-9A99-341C023E626D"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITallalorNPRSignal
    {
        [DispId(0x61020000)]
        void DownloadAndPlay();

        [DispId(0x61020001)]
        int ToneCount { get; set; }

        [DispId(0x61020002)]
        double ToneSpacing { get; set; }

        [DispId(0x61020003)]
        double NoiseBandwidth { get; }

        [DispId(0x61020004)]
        TallalorNPRPhaseDistributionType PhaseDistribution { get; set; }

        [DispId(0x61020005)]
        int PhaseSeed { get; set; }

        [DispId(0x61020006)]
        double ARBSampleClock { get; set; }

        [DispId(0x61020007)]
        double NotchWidth { get; set; }

        [DispId(0x61020008)]
        double NotchCenter { get; set; }

        [DispId(0x61020009)]
        double Frequency { get; set; }

        [DispId(0x6102000A)]
        double Amplitude { get; set; }

        [DispId(0x6102000B)]
        double FrequencyShift { get; set; }

        [DispId(0x6102000C)]
        double SignalPathGain { get; set; }

        [DispId(0x6102000D)]
        string WaveformName { get; set; }
    }

    /// <summary>
    /// Members take the implicit values 0, 1 and 2 in this order. A COM client passing the integer
    /// 1 therefore means Random, so reordering these members would change what existing callers
    /// select.
    /// </summary>
    public enum TallalorNPRPhaseDistributionType
    {
        Constant,
        Random,
        Parabolic
    }
}
