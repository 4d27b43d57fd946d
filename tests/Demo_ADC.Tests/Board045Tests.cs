using System;
using System.Globalization;
using System.IO;
using Demo_ADC.Common.Loggers;
using Demo_ADC.GALREVIA.Model.adc_lib;
using Demo_ADC.GALREVIA.Model.IO;
using Demo_ADC.GALREVIA.Model.registers.service;
using Demo_ADC.GALREVIA.registers;
using Demo_ADC.Model.storage;
using FTD2XX_NET;
using Xunit;

namespace Demo_ADC.Tests
{
    /// <summary>
    /// The 5101НВ045 screen's jobs, joined as adc045VM joins its classes, on the FTDI stand-in.
    /// </summary>
    public class Board045Tests
    {
        /// <summary>
        /// A new Communicator for each test, while DemoBoard's state outlasts the test that changed
        /// it.
        /// </summary>
        private readonly Communicator comm = new Communicator(new ConsoleLogger());

        /// <summary>
        /// adc045VM's analysis settings: DIV 1 and Fref 156.25 give Fs 78.125.
        /// </summary>
        private static adc_lib_v2 parameters()
        {
            var prms = new adc_lib_v2();
            // 156.25 / 2 = 78.125, the same as DemoBoard's SampleRate and the Fs expected in the
            // saved parameter row.
            prms.Fdiv = 2;
            prms.Fref = 156.25;
            prms.Esig = 16;
            return prms;
        }

        [Fact]
        public void ConnectRunsTheInitSequence()
        {
            comm.Open();
            Assert.True(comm.IsConnected);
            // DemoBoard stores every SPI write by register number, so these are the words the
            // connect sequence last wrote to 0x4E, 0x04 and 0x01.
            Assert.Equal(0x0800, DemoBoard.ReadRegister(0x4E));
            Assert.Equal(0x87FF, DemoBoard.ReadRegister(0x04));
            Assert.Equal(0x61C8, DemoBoard.ReadRegister(0x01));
            comm.Close();
            Assert.False(comm.IsConnected);
        }

        [Fact]
        public void WriteSPIBeforeOpenThrows()
        {
            // Open is never called here; both the exception type and its message text are checked.
            var e = Assert.Throws<CommunicatorException>(() => comm.WriteSPI(0x01, 0x1234));
            Assert.Equal("Устройство не подключено", e.Message);
        }

        [Fact]
        public void SelectedRegistersAreWrittenAndReadBack()
        {
            comm.Open();
            var clk = new CLK_CTRL(comm) { IsSelected = true, clk_divider = 3, dco_delay = 5 };
            var mux = new MUX(comm) { output_mode = 1 };
            clk.write();
            mux.write();
            Assert.Equal(clk.Data, DemoBoard.ReadRegister(0x4E));
            // On the board side 0x04 reads 0x87FF, while the MUX read back below reports 0x07FF;
            // both words are pinned.
            Assert.Equal(0x87FF, DemoBoard.ReadRegister(0x04));

            // back starts with default fields, so 3 and 5 can only come from the board through
            // read.
            var back = new CLK_CTRL(comm) { IsSelected = true };
            var muxBack = new MUX(comm);
            back.read();
            muxBack.read();
            Assert.Equal(3, back.clk_divider);
            Assert.Equal(5, back.dco_delay);
            Assert.Equal(0x07FF, muxBack.Data);
        }

        [Fact]
        public void BoostRegistersAreWrittenAndReadBack()
        {
            comm.Open();
            Register[] regs = { new _53(comm), new _54(comm), new _55(comm), new _56(comm) };
            ushort[] boost = { 0b11011011, 13863, 295, 16423 };
            for (int i = 0; i < regs.Length; i++)
            {
                regs[i].Data = boost[i];
                regs[i].write();
                // Clearing Data after each write means the loop below passes only if read fetches
                // the values back from DemoBoard.
                regs[i].Data = 0;
            }
            for (int i = 0; i < regs.Length; i++)
            {
                regs[i].read();
                Assert.Equal(boost[i], regs[i].Data);
            }
        }

        [Theory]
        [InlineData(10.0)]
        [InlineData(15.0)]
        public void SpectrumUpdateFindsTheTone(double fin)
        {
            // DemoBoard computes the samples when the request frame is written, so the frequency
            // must be set before sampling.
            DemoBoard.Frequency = fin;
            comm.Open();
            var prms = parameters();
            // 32768 samples at 78.125 give bins of about 0.00238 Hz, so the ±0.005 window spans
            // about two bins either side.
            prms.DATA = comm.GetSamples(32768);

            Assert.InRange(prms.Fin, fin - 0.005, fin + 0.005);
            Assert.InRange(prms.SIGamp_db, -1, 9);
            Assert.InRange(prms.SNDR, 55, 100);
            Assert.InRange(prms.ENOB, 9, 16);
            // DemoBoard's 2nd harmonic is 0.001 against a 0.9 tone, 20·log10(900) ≈ 59 dB below
            // it.
            Assert.True(prms.THD > 50);
            // SNR is bounded below by SNDR, as SNR leaves the harmonic power out.
            Assert.InRange(prms.SNR, prms.SNDR, 100);
        }

        [Fact]
        public void SpectrumIsSavedWithItsParameters()
        {
            string csv = Documents.File("\\Demo ADC\\5101HB045\\.csv\\");
            DemoBoard.Frequency = 10;
            comm.Open();
            var prms = parameters();
            // 8192 samples give 8192 sample lines and a spectrum of 4096 lines, half the sample
            // count.
            prms.DATA = comm.GetSamples(8192);
            var saver = new CSVSaver("5101HB045");
            saver.save(prms.DATA, "samples.csv");
            saver.save(prms.Spectrum, "spectrum.csv");
            var ps = new ParamSaver(prms);
            ps.init();
            ps.save();

            string[] samples = File.ReadAllLines(csv + "samples.csv");
            string[] spectrum = File.ReadAllLines(csv + "spectrum.csv");
            Assert.Equal(8192, samples.Length);
            Assert.Equal(prms.DATA[100], double.Parse(samples[100]));
            Assert.Equal(4096, spectrum.Length);

            // Only the last two lines are checked: the second-to-last must be the header, the last
            // the values.
            string[] rows = File.ReadAllLines(Documents.File(@"\Demo ADC\5101HB045\stat\parameters.txt"));
            Assert.StartsWith("Fin\tFs\tSIGamp\tSNDR\t", rows[rows.Length - 2]);
            string[] row = rows[rows.Length - 1].Split('\t');
            Assert.Equal(15, row.Length);
            // Fs must read 78.125, and ENOB, in the sixth column, must have four decimals with a
            // point as separator, as en-US formats it.
            Assert.Equal("78.125", row[1]);
            Assert.Equal(prms.ENOB.ToString("N4", CultureInfo.GetCultureInfo("en-US")), row[5]);
        }
    }
}
