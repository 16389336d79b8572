// One NPR session as a script runs it, through the COM facade only.
// Arguments: generator address, analyzer address, project file.
using System;
using Agilent.SYVOTOR.NPR.CCWAPI;

// Any failure, such as a missing argument or an instrument that does not answer, is caught below
// and returns exit code 1.
try
{
    ITallalorNPRProject project = new TallalorNPRProject();
    ITallalorNPRSignalGenerator sg = project.SignalGenerator;
    ITallalorNPRSpectrumAnalyzer sa = project.SpectrumAnalyzer;
    sg.Address = args[0];
    sa.Address = args[1];
    // TestIO comes first, so a wrong address fails here and not in the capability queries.
    sg.TestIO();
    sa.TestIO();
    Console.WriteLine($"generator: model {sg.IsModelSupported()}, firmware {sg.HasCompatibleFirmware()}, ARB {sg.HasARB()}, NPR option {sg.HasSoftwareOption()}");
    Console.WriteLine($"analyzer: model {sa.IsModelSupported()}, firmware {sa.HasCompatibleFirmware()}, RF reference {sa.HasRFReference()}");

    ITallalorNPRSignal signal = project.Signal;
    signal.ToneCount = 64;
    signal.ToneSpacing = 200e3;
    signal.NotchWidth = 2e6;
    // The connection check on the next line measures what the analyzer receives, so a waveform has
    // to be playing before it runs.
    signal.DownloadAndPlay();
    Console.WriteLine($"noise bandwidth {signal.NoiseBandwidth} Hz, RF connection {sa.HasRFConnection()}");

    // Verify only measures the signal already playing, here the uncorrected comb, and changes
    // nothing.
    Console.WriteLine($"verify: succeeded {project.Corrections.Verify().Succeeded}");
    // Apply repeats play, measure and correct until the suppression is reached or the iteration
    // limit runs out; the result is the last measurement.
    TallalorNPRPerformance result = project.Corrections.Apply();
    Console.WriteLine($"apply: succeeded {result.Succeeded}");
    for (int i = 0; i < result.Count; i++)
    {
        Console.WriteLine($"  {result.GetFrequency(i)} Hz  {result.GetPower(i):F2} dBm");
    }

    project.SaveAs(args[2]);
    // Reopening the file just saved shows that the settings come back from it.
    project.Open(args[2]);
    Console.WriteLine($"reopened {args[2]}: {project.Signal.ToneCount} tones");
    sg.Stop();
    return 0;
}
catch (Exception e)
{
    Console.WriteLine("error: " + e.Message);
    return 1;
}
