/*
 * xUnit tests that run a TallalorNPRProject against a local InstrumentBench, with Connect pointing
 * the project's generator and analyzer at the bench's ports. Each test builds its own project, and
 * tests that talk to instruments dispose their bench when the test ends. Together they check
 * instrument queries, failure when no instrument answers, playback and stop, the corrections cycle
 * of verify, apply and clear, and saving and reopening project files.
 */
using System;
using System.IO;
using System.Linq;
using Agilent.SYVOTOR.NPR.CCWAPI;
using Xunit;

public class NPRTests
{
    /// <summary>
    /// Builds a fresh project and sets both instruments to raw-socket VISA addresses on the
    /// loopback host, using the bench's ports. It makes no instrument call itself.
    /// </summary>
    private static TallalorNPRProject Connect(InstrumentBench bench)
    {
        var project = new TallalorNPRProject();
        project.SignalGenerator.Address = "TCPIP0::127.0.0.1::" + bench.GeneratorPort + "::SOCKET";
        project.SpectrumAnalyzer.Address = "TCPIP0::127.0.0.1::" + bench.AnalyzerPort + "::SOCKET";
        return project;
    }

    [Fact]
    public void InstrumentChecksAnswerFromTheBench()
    {
        using var bench = new InstrumentBench(0, 0);
        var project = Connect(bench);
        ITallalorNPRSignalGenerator sg = project.SignalGenerator;
        ITallalorNPRSpectrumAnalyzer sa = project.SpectrumAnalyzer;
        sg.TestIO();
        sa.TestIO();
        Assert.True(sg.IsModelSupported() && sg.HasCompatibleFirmware() && sg.HasARB());
        // The bench generator passes the model, firmware and ARB checks but reports no software
        // option.
        Assert.False(sg.HasSoftwareOption());
        Assert.True(sa.IsModelSupported() && sa.HasCompatibleFirmware() && sa.HasRFReference());
    }

    [Fact]
    public void TestIOThrowsWithoutAnInstrument()
    {
        var project = new TallalorNPRProject();
        Assert.ThrowsAny<Exception>(() => project.SignalGenerator.TestIO());
        // The bench is disposed when this block ends, so the project points at a port nothing
        // serves and the analyzer's TestIO is expected to fail.
        using (var bench = new InstrumentBench(0, 0))
        {
            project = Connect(bench);
        }
        Assert.ThrowsAny<Exception>(() => project.SpectrumAnalyzer.TestIO());
    }

    [Fact]
    public void SignalPlaysUntilStopped()
    {
        using var bench = new InstrumentBench(0, 0);
        var project = Connect(bench);
        ITallalorNPRSignal signal = project.Signal;
        signal.ToneCount = 64;
        signal.ToneSpacing = 200e3;
        // Seven is not a named value here; the assertion expects the setter to store Random
        // instead.
        signal.PhaseDistribution = (TallalorNPRPhaseDistributionType)7;
        Assert.Equal(TallalorNPRPhaseDistributionType.Random, signal.PhaseDistribution);
        // Traced: 64 tones × 200e3 Hz spacing = 12.8e6, so NoiseBandwidth is expected to follow
        // ToneCount times ToneSpacing.
        Assert.Equal(12.8e6, signal.NoiseBandwidth);
        signal.DownloadAndPlay();
        Assert.True(project.SpectrumAnalyzer.HasRFConnection());
        project.SignalGenerator.Stop();
        Assert.False(project.SpectrumAnalyzer.HasRFConnection());
    }

    [Fact]
    public void CombWiderThanTheARBThrows()
    {
        var project = new TallalorNPRProject();
        // With a 1 MHz clock the default comb cannot fit the ARB, so DownloadAndPlay must throw
        // before reaching any instrument, which is why this test needs no bench.
        project.Signal.ARBSampleClock = 1e6;
        Assert.Throws<InvalidOperationException>(() => project.Signal.DownloadAndPlay());
    }

    [Fact]
    public void CorrectionsDeepenTheNotch()
    {
        using var bench = new InstrumentBench(0, 0);
        var project = Connect(bench);
        ITallalorNPRCorrections corrections = project.Corrections;
        project.Signal.DownloadAndPlay();
        Assert.False(corrections.Verify().Succeeded);
        corrections.IgnoreCarrier = true;
        Assert.True(corrections.Verify().Succeeded);
        corrections.IgnoreCarrier = false;
        corrections.IterationLimit = 1;
        Assert.False(corrections.Apply().Succeeded);
        corrections.IterationLimit = 10;
        TallalorNPRPerformance result = corrections.Apply();
        Assert.True(result.Succeeded);
        // Keeps the powers of points at least 0.5 MHz from 1 GHz, outside the notch. Their spread
        // must stay under 0.1 for the result to count as flat.
        double[] outside = Enumerable.Range(0, result.Count).Where(i => Math.Abs(result.GetFrequency(i) - 1e9) >= 0.5e6).Select(result.GetPower).ToArray();
        Assert.True(outside.Max() - outside.Min() < 0.1);
        corrections.Clear();
        // After Clear, replaying should bring back the uncorrected signal that failed Verify at
        // the start.
        project.Signal.DownloadAndPlay();
        Assert.False(corrections.Verify().Succeeded);
    }

    [Fact]
    public void ProjectFilesKeepTheSettings()
    {
        string file = Path.GetTempFileName();
        var project = new TallalorNPRProject();
        // A new project has no file yet, so Save must throw until SaveAs names one.
        Assert.Throws<InvalidOperationException>(() => project.Save());
        project.Signal.ToneSpacing = 250e3;
        project.Signal.PhaseDistribution = TallalorNPRPhaseDistributionType.Parabolic;
        project.Corrections.IgnoreCarrier = true;
        project.SaveAs(file);
        project.New();
        Assert.Equal(100e3, project.Signal.ToneSpacing);
        project.Open(file);
        Assert.Equal(250e3, project.Signal.ToneSpacing);
        Assert.Equal(TallalorNPRPhaseDistributionType.Parabolic, project.Signal.PhaseDistribution);
        Assert.True(project.Corrections.IgnoreCarrier);
        project.Signal.ToneCount = 32;
        project.Save();
        project.New();
        project.Open(file);
        Assert.Equal(32, project.Signal.ToneCount);
        // A failed Open must leave the loaded settings unchanged, as the next assertion checks.
        Assert.Throws<FileNotFoundException>(() => project.Open(file + ".missing"));
        Assert.Equal(32, project.Signal.ToneCount);
        File.Delete(file);
    }
}
