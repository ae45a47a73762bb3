/*
 * Runs the program's entry point with console output captured and checks its printed lines, and
 * one test drives the wrapper class directly. xUnit builds ProgramRuns once through IClassFixture
 * and hands the same instance to every ProgramTests object, so all tests read the same captured
 * lines instead of rerunning Main. The assertions compare exact printed text, spelling and spacing
 * included, so changing a program message means changing its assertion here.
 */
using System;
using System.IO;
using System.Linq;
using SELRIRA;
using Xunit;

namespace SELRIRA.Tests
{
    /// <summary>
    /// Runs the program's Main twice, as a user starts it: against the board at 127.0.0.1, and
    /// at an address where no board answers. Console output is process-wide, so the runs are
    /// made once, one after the other, and every test reads their output.
    /// </summary>
    public class ProgramRuns
    {
        /// <summary>
        /// Property initializers run in declaration order, so the board run finishes before the
        /// second run begins and their output cannot mix.
        /// </summary>
        public string[] Board { get; } = Run("127.0.0.1");
        public string[] NoBoard { get; } = Run("");

        private static string[] Run(string address)
        {
            // The previous writer is saved so the finally block can restore it even when Main
            // throws; otherwise later output would keep going into this StringWriter.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try {
                typeof(mlbertmgr).Assembly.EntryPoint.Invoke(null, new object[] { new[] { address } });
            } finally {
                Console.SetOut(console);
            }
            // Output that ends in a newline yields a last empty element, which is why the
            // disconnect check looks for the last non-empty line.
            return output.ToString().Split(Environment.NewLine);
        }
    }

    public class ProgramTests : IClassFixture<ProgramRuns>
    {
        private readonly ProgramRuns runs;

        public ProgramTests(ProgramRuns runs)
        {
            this.runs = runs;
        }

        /// <summary>
        /// Counts only lines equal to the given text; extra leading or trailing characters stop a
        /// match.
        /// </summary>
        private int Count(string line) => runs.Board.Count(l => l == line);

        /// <summary>
        /// ulong.Parse accepts surrounding white space, so with label "\tErrorCount  :" the line
        /// "\tErrorCount  : 0" leaves " 0", which parses to 0; a non-numeric remainder throws and
        /// fails the test.
        /// </summary>
        private ulong[] Values(string label) =>
            runs.Board.Where(l => l.StartsWith(label)).Select(l => ulong.Parse(l.Substring(label.Length))).ToArray();

        [Fact]
        public void ConnectsSetsUpAndClosesTheConnection()
        {
            Assert.Contains("mlbertmgr_openConnection status: 0", runs.Board);
            Assert.Contains("InitializeInstance: 0", runs.Board);
            Assert.DoesNotContain(runs.Board, l => l.Contains("Exception"));
            // "diconnected" is matched exactly as the program prints it.
            Assert.Equal("diconnected", runs.Board.Last(l => l.Length > 0));
        }

        [Fact]
        public void PrintsTheBoardInfoOfTheConnectedAddress()
        {
            Assert.Contains("mlbertmgr_getInfo status: 0", runs.Board);
            Assert.Contains("\tipAddress: 127.0.0.1", runs.Board);
            // Splitting on spaces gives the "SN:" token plus the values, so subtracting one counts
            // the values: ten values give eleven tokens.
            Assert.Equal(10, runs.Board.Single(l => l.StartsWith("\tSN: ")).Split(' ', StringSplitOptions.RemoveEmptyEntries).Length - 1);
            Assert.Contains("\tadapterType: ADAPTER_TYPE_QDD", runs.Board);
        }

        [Fact]
        public void SetsUpTheSignal()
        {
            Assert.Contains("Monitor devider status 0", runs.Board);
            Assert.Contains("mlbertmgr_setLinerate status: 0", runs.Board);
            Assert.Contains("mlbertmgr_setEyeMode status: 0", runs.Board);
            Assert.Contains("mlbertmgr_setTapsMode status: 0", runs.Board);
            // The FEC mode is set twice in a run, so exactly two successful statuses are expected.
            Assert.Equal(2, Count("mlbertmgr_setFECMode status: 0"));
        }

        [Fact]
        public void SetsThePatternsOfEightChannels()
        {
            Assert.Equal(8, Count("mlbertmgr_setTxPattern status: 0"));
            Assert.Equal(8, Count("mlbertmgr_setRxPattern status: 0"));
        }

        [Fact]
        public void PrintsTheAmplitudeTheBoardMakesOfTheTaps()
        {
            // (mainTap 350 + |pre| 50 + |post| 50) scaled by 80 percent.
            Assert.Equal(8, Count("mlbertmgr_setAdvancedAmplitude status: 0"));
            Assert.Equal(8, Count("APROXAMPLITUDE: 360"));
        }

        [Fact]
        public void EnablesTheLanes()
        {
            Assert.Equal(8, Count("Rx Status: True"));
            for (int i = 0; i < 8; i++) {
                Assert.Contains("Tx Status: " + i + " True", runs.Board);
            }
        }

        [Fact]
        public void ReadsTheActiveConfiguration()
        {
            Assert.Contains("mlbertmgr_getActiveConfig status: 0", runs.Board);
            Assert.Contains("linerate: 26.5625", runs.Board);
        }

        [Fact]
        public void ReadsTheMonitorsAndFindsEveryLoopbackLocked()
        {
            Assert.Contains("mlbertmgr_singleReadMonitor status:0", runs.Board);
            Assert.Contains("mlbertmgr_multiReadMonitor status: 0", runs.Board);
            for (int i = 0; i < 8; i++) {
                Assert.Contains("Rx " + i + " is  locked!", runs.Board);
            }
        }

        [Fact]
        public void MeasuresTheBitErrorRate()
        {
            Assert.Contains("mlbertmgr_getAvailableBERData Data Count: 1", runs.Board);
            Assert.Contains("\tIs BER Enabled : True", runs.Board);
            Assert.Equal(8, Count("\tLocked Channels : True"));
            // Assert.All passes on an empty list, so this checks only that each printed bit count
            // is above zero.
            Assert.All(Values("\tBit Count : "), bits => Assert.True(bits > 0));
            // new ulong[8] is eight zeros, so exactly eight error lines must be printed, each with
            // the value 0.
            Assert.Equal(new ulong[8], Values("\tErrorCount  :"));
            Assert.Equal(8, Count("\tBER Interval : 0"));
        }

        [Fact]
        public void CapturesTheHistogram()
        {
            Assert.Contains("mlbertmgr_captureHistogramData status: 0", runs.Board);
        }

        [Fact]
        public void CountsTheFecLinks()
        {
            Assert.Contains("mlbertmgr_configureFECLinks status: 0", runs.Board);
            // "Datacount", with no space, is the FEC read's line and keeps it apart from the BER
            // read's "Data Count" line.
            Assert.Contains("mlbertmgr_getAvailableBERData Datacount: 1", runs.Board);
            Assert.Equal(8, Count("\tenabled Links: True"));
            Assert.All(Values("\tFEC CW ProcessedCount Interval: "), codewords => Assert.True(codewords > 0));
            Assert.Equal(new ulong[8], Values("\tFEC CW UnCorrected Count Interval: "));
            Assert.Equal(8, Count("\tInstantSER: 1"));
            // These labels have no space before the colon, which keeps them apart from the BER
            // lines checked above; the two lists must match element by element.
            Assert.Equal(Values("\tBit Count: "), Values("\tTotal Bit Count: "));
        }

        [Fact]
        public void PrintsTheAdapterMonitor()
        {
            // StartsWith on the single VCC line lets any digits after 3.3 pass.
            Assert.StartsWith("VCC =  3.3", runs.Board.Single(l => l.StartsWith("VCC =")));
            Assert.Contains("\tModePrsL is active", runs.Board);
            Assert.Contains("Adapter IsExternalMode:  0", runs.Board);
        }

        [Fact]
        public void PrintsTheTransceiverMonitorOfTheEnabledLanes()
        {
            Assert.Contains("RXPOWER_HW:  0", runs.Board);
            Assert.Contains("TX-Bias7:  6mA", runs.Board);
            Assert.Contains("TX7:  1mW", runs.Board);
            Assert.Contains("TX8:  0mW", runs.Board);
            Assert.Contains("RX7:  0.9mW", runs.Board);
        }

        [Fact]
        public void ConfiguresTheNoiseOfEightChannels()
        {
            Assert.Contains("mlbertmgr_setNoiseStatus status: 0", runs.Board);
            Assert.Contains("mlbertmgr_setNoiseLinerate status: 0", runs.Board);
            Assert.Equal(8, Count("mlbertmgr_enableNoise status: 0"));
            Assert.Equal(8, Count("mlbertmgr_setNoiseBurstRate status: 0"));
            Assert.Equal(8, Count("mlbertmgr_setNoiseTxPattern status: 0"));
        }

        [Fact]
        public void WithoutABoardPrintsTheExceptionAndStillCloses()
        {
            Assert.DoesNotContain("mlbertmgr_openConnection status: 0", runs.NoBoard);
            Assert.Contains("mlbertmgr_getAvailableBERData Data Count: 0", runs.NoBoard);
            // FindIndex gives -1 when no such line exists, which the next assertion rejects.
            int exception = Array.FindIndex(runs.NoBoard, l => l.StartsWith("System.IndexOutOfRangeException"));
            Assert.True(exception >= 0);
            // The disconnect line must come after the exception, so the program printed the
            // exception and still went on to close.
            Assert.True(Array.IndexOf(runs.NoBoard, "diconnected") > exception);
        }

        [Fact]
        public void GetAvailableBERDataFillsNoMoreThanTheArrayHolds()
        {
            var bertmgr = new mlbertmgr();
            Assert.Equal(0, bertmgr.mlbertmgr_openConnection("127.0.0.1"));
            // Starting with 0xFF and waiting a second gives the board time to have readings ready
            // before the read.
            bertmgr.mlbertmgr_startBER(0xFF, true);
            System.Threading.Thread.Sleep(1000);
            var none = new MeasurementsData[0];
            // A zero-length array passes length 0, so the library may fill nothing and the count
            // must be 0 even with readings ready.
            Assert.Equal(0, bertmgr.mlbertmgr_getAvailableBERData(ref none));
            bertmgr.mlbertmgr_destroyInstance();
        }
    }
}
