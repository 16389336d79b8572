// Stand-in for the two instruments, no part of the product: an RF signal generator with an ARB and
// a spectrum analyzer, served as SCPI over TCP on 127.0.0.1. The analyzer sees what the generator
// puts out, through a mild echo and with a carrier leak, plus a seeded noise floor.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed class InstrumentBench : IDisposable
{
    private readonly TcpListener generator;
    private readonly TcpListener analyzer;
    private readonly object state = new object();
    private readonly Dictionary<string, Complex[]> waveforms = new Dictionary<string, Complex[]>();
    private readonly Random noise = new Random(1);
    private string waveform = "";
    private double frequency, power, center;
    private bool arbOn, outputOn;
    private int points;

    public InstrumentBench(int generatorPort, int analyzerPort)
    {
        this.generator = new TcpListener(IPAddress.Loopback, generatorPort);
        this.analyzer = new TcpListener(IPAddress.Loopback, analyzerPort);
        this.Listen(this.generator, this.Generator);
        this.Listen(this.analyzer, this.Analyzer);
    }

    public int GeneratorPort => ((IPEndPoint)this.generator.LocalEndpoint).Port;

    public int AnalyzerPort => ((IPEndPoint)this.analyzer.LocalEndpoint).Port;

    public static void Main(string[] args)
    {
        int Port(int i, int fallback) => args.Length > i ? int.Parse(args[i], CultureInfo.InvariantCulture) : fallback;
        using var bench = new InstrumentBench(Port(0, 5025), Port(1, 5026));
        Console.WriteLine($"generator TCPIP0::127.0.0.1::{bench.GeneratorPort}::SOCKET");
        Console.WriteLine($"analyzer TCPIP0::127.0.0.1::{bench.AnalyzerPort}::SOCKET");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Dispose()
    {
        this.generator.Stop();
        this.analyzer.Stop();
    }

    private string Generator(string command, string argument, byte[] block)
    {
        switch (command)
        {
            // Identity and options are fixed strings, whereas a real instrument reports its own
            // model, firmware and installed options.
            case "*IDN?": return "Stand-in Bench,E4438C,0001,C.05.10";
            case "*OPT?": return "601";
            case "*OPC?": return "1";
            case ":MMEM:DATA": this.waveforms[Name(argument)] = Enumerable.Range(0, block.Length / 4).Select(n => new Complex(Sample(block, 4 * n), Sample(block, 4 * n + 2))).ToArray(); break;
            case ":RAD:ARB:WAV": this.waveform = Name(argument); break;
            case ":RAD:ARB:STAT": this.arbOn = argument == "ON"; break;
            case ":OUTP": this.outputOn = argument == "ON"; break;
            case ":FREQ": this.frequency = Number(argument); break;
            case ":POW": this.power = Number(argument); break;
        }
        return null;
    }

    private string Analyzer(string command, string argument, byte[] block)
    {
        // No case handles :WAV:SRAT here or :RAD:ARB:SCL:RATE in Generator, so a capture steps one
        // waveform sample per point whatever rate is set; a real instrument applies the rate.
        switch (command)
        {
            case "*IDN?": return "Stand-in Bench,E4440A,0002,A.11.00";
            // Always answers EXT, unlike a real analyzer, which reports the reference it actually
            // uses.
            case ":ROSC:SOUR?": return "EXT";
            case ":FREQ:CENT": this.center = Number(argument); break;
            case ":WAV:POIN": this.points = (int)Number(argument); break;
            case ":READ:WAV0?": return string.Join(",", this.Capture().SelectMany(v => new[] { v.Real, v.Imaginary }).Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }
        return null;
    }

    /// <summary>
    /// What the analyzer sees: the generator's output from its first sample on, plus noise.
    /// </summary>
    private Complex[] Capture()
    {
        double squared = Math.Pow(10, this.power / 10) / 1000 * 50;
        double sigma = Math.Sqrt(Math.Pow(10, -90.0 / 10) / 1000 * 50 / 2);
        Complex[] x = this.arbOn ? this.waveforms[this.waveform] : new[] { Complex.One };
        double scale = Math.Sqrt(squared / x.Average(v => v.Magnitude * v.Magnitude));
        bool seen = this.outputOn && this.center == this.frequency;
        var y = new Complex[this.points];
        for (int n = 0; n < y.Length; n++)
        {
            int i = n % x.Length;
            Complex output = this.arbOn ? (x[i] + 0.1 * x[(i - 5 + x.Length) % x.Length]) * scale + Math.Sqrt(squared * 1e-4) : scale;
            y[n] = (seen ? output : 0) + new Complex(this.Gaussian(sigma), this.Gaussian(sigma));
        }
        return y;
    }

    private double Gaussian(double sigma) => sigma * Math.Sqrt(-2 * Math.Log(1 - this.noise.NextDouble())) * Math.Cos(2 * Math.PI * this.noise.NextDouble());

    private static double Sample(byte[] block, int at) => (short)(block[at] << 8 | block[at + 1]);

    private static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

    private static string Name(string argument) => argument.Split('"')[1];

    private void Listen(TcpListener listener, Func<string, string, byte[], string> handle)
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => this.Serve(client, handle));
            }
        });
    }

    /// <summary>
    /// One line a command; a '#' outside quotes starts an IEEE 488.2 definite-length block.
    /// </summary>
    private void Serve(TcpClient client, Func<string, string, byte[], string> handle)
    {
        using (client)
        using (var stream = new BufferedStream(client.GetStream()))
        {
            client.NoDelay = true;
            while (true)
            {
                var line = new StringBuilder();
                byte[] block = null;
                bool quoted = false;
                for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
                {
                    if (b < 0)
                    {
                        return;
                    }
                    quoted ^= b == '"';
                    if (b == '#' && !quoted)
                    {
                        byte[] length = new byte[stream.ReadByte() - '0'];
                        stream.ReadExactly(length);
                        block = new byte[int.Parse(Encoding.ASCII.GetString(length), CultureInfo.InvariantCulture)];
                        stream.ReadExactly(block);
                        continue;
                    }
                    line.Append((char)b);
                }
                string[] parts = line.ToString().Trim().Split(' ', 2);
                string reply;
                lock (this.state)
                {
                    reply = handle(parts[0].ToUpperInvariant(), parts.Length > 1 ? parts[1].Trim() : "", block);
                }
                if (reply != null)
                {
                    stream.Write(Encoding.ASCII.GetBytes(reply + "\n"));
                    stream.Flush();
                }
            }
        }
    }
}
