/*
 * Runs the 5101НВ035 library's commands and the solmenix_adc_lib analysis against a Board035Stub
 * served on a pseudo-terminal. xUnit builds a new instance for each test, so each test gets its
 * own stub, with freshly reset registers and the default tone, and opens the SPComm port in the
 * constructor. The stub's samples follow from its Frequency, SampleRate and Level, so the expected
 * figures and file contents can be worked out from those settings. The last two tests give
 * GetSinus data straight to the analysis and use no board traffic.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Board035;
using Demo_ADC.Model.storage;
using Demo_ADC.SOLMENIX.Model.adc_lib;
using lib5101NV035_evb;
using lib5101NV035_evb.commands;
using lib5101NV035_evb.registers;
using Xunit;

namespace Demo_ADC.Tests
{
    /// <summary>
    /// The 5101НВ035 screen's jobs, joined as adc035VM joins the library and solmenix_adc_lib, on
    /// the board stand-in.
    /// </summary>
    public class Board035Tests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so board.PortName is ready when
        /// io.open is called.
        /// </summary>
        private readonly Board035Stub board = new Board035Stub();
        private readonly SPComm io = new SPComm();

        public Board035Tests()
        {
            Assert.True(io.open(board.PortName));
        }

        /// <summary>
        /// The port is closed before the stub, whose Dispose stops its serving thread and closes
        /// both ends of the pseudo-terminal.
        /// </summary>
        public void Dispose()
        {
            io.close();
            board.Dispose();
        }

        /// <summary>
        /// adc035VM's settings after connect: CLKS 1 and FS 5 take the table rate 1e6/960, and
        /// Format10 1 gives 20-bit words.
        /// </summary>
        private static solmenix_adc_lib parameters()
        {
            var prms = new solmenix_adc_lib();
            prms.Fref = 4;
            // 1e6/960 is about 1041.67 Hz, the stub's default SampleRate, so with 2048 samples one
            // bin is about 0.509 Hz.
            prms.Fs = 1e6 / 960;
            prms.Nbit = 20;
            return prms;
        }

        [Fact]
        public void ConnectWritesTheDefaultConfiguration()
        {
            // back is a new object, so it can only get these values by reading them from the
            // stub's register table for chip 1.
            var cfg = new ConfigRegister(io) { Format10 = 1, REFS = 1, CLKS = 1, MDS = 4, FS = 5 };
            Assert.True(cfg.Write(ADCNumber._1));
            var back = new ConfigRegister(io);
            Assert.True(back.Read(ADCNumber._1));
            Assert.Equal(new[] { 1, 1, 1, 4, 5 }, new[] { back.Format10, back.REFS, back.CLKS, back.MDS, back.FS });
        }

        [Theory]
        [InlineData(101.3)]
        [InlineData(250.0)]
        public void UpdateFindsTheTone(double fin)
        {
            string csv = Documents.File("\\Demo ADC\\5101HB035\\.csv\\");
            board.Frequency = fin;
            var prms = parameters();
            // 2048 words of one channel, which the stub sends as 128 frames of 16 words.
            uint[] data = new GetADCData(io, 2048, WordLength._24bit, (ChNumber)7, ADCNumber._1, CancellationToken.None).execute();
            prms.DATA = data.Select(w => (double)w).ToArray();

            // ±0.6 Hz is a little over one bin of 0.509 Hz.
            Assert.InRange(prms.Fin, fin - 0.6, fin + 0.6);
            // The stub gives 20-bit offset binary codes unless the word-length byte is 1, so the
            // mean sits near mid-scale, 524287.5, and a 0.9 level sine gives a standard deviation
            // of 0.9 × 524287.5 / √2 ≈ 333650, about 0.318 of 2^20.
            Assert.InRange(prms.MEAN, 0.49 * (1 << 20), 0.51 * (1 << 20));
            Assert.InRange(prms.STD, 0.3 * (1 << 20), 0.33 * (1 << 20));
            // 2048 samples give 1024 spectrum bins, the same count checked for the saved spectrum
            // below; bin 0 is outside the accepted range.
            Assert.InRange(prms.SpurCoord, 1, 1023);
            Assert.True(prms.ENOB > 12);

            var saver = new CSVSaver("5101HB035");
            saver.save(prms.Spectrum, "spectrum_HB035.csv");
            saver.save(prms.DATA, "data_HB035.csv");
            Assert.Equal(1024, File.ReadAllLines(csv + "spectrum_HB035.csv").Length);
            // The sixth saved line must parse back to exactly the sixth captured word.
            Assert.Equal(data[5], double.Parse(File.ReadAllLines(csv + "data_HB035.csv")[5]));
        }

        [Fact]
        public void StoreSavesEightChannelsARow()
        {
            // 128 words over eight channels: the stub gives every sample time one word per
            // channel, so words 8n to 8n+7 all carry Sample(n).
            uint[] data = new GetAllChADCData(io, 16 * 8, WordLength._24bit, ADCNumber._1).execute();
            new CSVSaver("5101HB035").save(data, 8, "all_data.csv");

            string[] rows = File.ReadAllLines(Documents.File("\\Demo ADC\\5101HB035\\.csv\\all_data.csv"));
            // Eight words a row turn 128 words into 16 rows, each of eight eight-digit hex codes,
            // each followed by a space.
            Assert.Equal(16, rows.Length);
            Assert.All(rows, row => Assert.Matches("^([0-9A-F]{8} ){8}$", row));
            // Row 3 holds words 24 to 31, all of them Sample(3) at 20 bits.
            Assert.Equal(Enumerable.Repeat(board.Sample(3, 20).ToString("X8"), 8), rows[3].TrimEnd().Split(' '));
        }

        [Fact]
        public void ClockSourceReachesTheBoard()
        {
            Assert.True(new ToggleClkSource(io, 1).execute());
            // The stub sends no reply to the clock toggle but does reply to the version request,
            // which it handles after the toggle. Waiting for "3", the stub's default Version,
            // therefore ensures that ClockDivider is set before it is checked.
            Assert.Equal("3", new lib5101NV035_evb.commands.Version(io).execute());
            Assert.Equal(1, board.ClockDivider);
        }

        [Fact]
        public async Task HarmonicsStopFoldingOnHalfTheSampleRate()
        {
            var prms = new solmenix_adc_lib { CarrierDetect = false };
            prms.Fs = 80;
            // At fs 80 with 8192 points a 10 Hz tone falls on bin 1024. Harmonics 2 to 4 sit at
            // 2048, 3072 and 4096 (fs/2). Harmonics 5 to 8 fold back from 5120, 6144, 7168 and
            // 8192 to 3072, 2048, 1024 and 0. Together these are the last seven expected
            // positions.
            var data = prms.GetSinus(8192, 80, 10);
            var update = Task.Run(() => prms.DATA = data);
            // WhenAny returns the update task only if it ends within 30 seconds; otherwise the
            // delay wins and the assertion fails rather than the test hanging.
            Assert.Same(update, await Task.WhenAny(update, Task.Delay(30000)));
            Assert.Equal(new[] { 0, 2048, 3072, 4096, 3072, 2048, 1024, 0 }, prms.h_position);
        }

        [Fact]
        public void NyquistCarriersAreRoundedToTwoPlaces()
        {
            var prms = parameters();
            prms.DATA = prms.GetSinus(2048, prms.Fs, 101.3);
            // 101.3 Hz is not on a bin, since 101.3 / 0.5086 ≈ 199.2. Bin 199 is 101.2166 Hz, and
            // its first image, 1041.667 − 101.217, rounds to 940.45.
            Assert.Equal(101.22, prms.Fin);
            Assert.Equal(940.45, prms.Fin_nyquist[1]);
        }
    }
}
