/*
 * Checks rules that need no board. Register classes, built with a null communicator, must clamp
 * and mask their fields into 16-bit words. The analysis classes adc_lib_v2, adc_lib and
 * solmenix_adc_lib, fed GetSinus data, must fold harmonics, relate full-scale figures, find spurs
 * and the carrier, and refuse an odd sample count. CSVLoader must check its line count.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Demo_ADC.Common.MVVM.ViewModels;
using Demo_ADC.GALREVIA.Model.adc_lib;
using Demo_ADC.GALREVIA.registers;
using Demo_ADC.Model.storage;
using Demo_ADC.SOLMENIX.Model.adc_lib;
using Xunit;

namespace Demo_ADC.Tests
{
    /// <summary>
    /// The start dialog's board list, and the rules the screens rest on.
    /// </summary>
    public class Demo_ADCRulesTests
    {
        [Fact]
        public void StartDialogListsBothBoards()
        {
            var vm = new checkVM();
            // 045 comes first and is selected by default.
            Assert.Equal(new[] { "5101НВ045", "5101НВ035" }, vm.ICList);
            Assert.Equal(0, vm.SelectedIndex);
            // versions is a private field of checkVM read by reflection, so renaming it breaks
            // this test only when it runs.
            var versions = (versionsVM)typeof(checkVM).GetField("versions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(vm);
            Assert.Equal(new[] { "5101НВ045 1.1 29.12.2021", "5101НВ035 1.2 10.02.2021" }, versions.DataList);
        }

        [Fact]
        public void RegisterFieldsAreClampedAndMasked()
        {
            // clk_divider 9 and dco_delay 40 exceed their fields and are clamped to 7 and 31.
            var clk = new CLK_CTRL(null) { dco_polarity = 1, clk_divider = 9, dco_delay = 40, duty_cycle = 3 };
            Assert.Equal(7, clk.clk_divider);
            Assert.Equal(31, clk.dco_delay);
            // The expected word is 0x3800 + 0x40 + 0x3E + 0x1 = 0x387F, so dco_polarity 1 and
            // duty_cycle 3 together add just two single bits.
            Assert.Equal((7 << 11) | (1 << 6) | (31 << 1) | 1, clk.Data);
            // SData shows the high byte and then the low byte in binary, followed by the word in
            // hex.
            Assert.Equal("0b00111000 01111111 (0x387F)", clk.SData);

            var corr = new CORRECTION(null) { zero_offset = -40000 };
            // zero_offset is clamped to the signed 16-bit range, and −32768 is stored as its two's
            // complement, 0x8000.
            Assert.Equal(-32768, corr.zero_offset);
            Assert.Equal(0x8000, corr.Data);
            corr.zero_offset = 40000;
            Assert.Equal(32767, corr.zero_offset);

            var rc = new R_CNTRL(null) { vref_select = 5, o_conf = 2 };
            // vref_select 5 is clamped to 3.
            Assert.Equal(3, rc.vref_select);
            Assert.Equal(0x61CA, rc.Data);

            var buf = new BUF_CONTROL(null) { en_or = 0 };
            // With en_or cleared, bit 10 is the only zero among the low 14 bits.
            Assert.Equal(0b11_1011_1111_1111, buf.Data);

            var or = new OUT_OR(null) { d13 = 7 };
            Assert.Equal(Address.OUT_OR, or.address);
            // d13 set to 7 still adds only the single bit 15.
            Assert.Equal(0x8000, or.Data);
            Assert.Equal(Address.DATA2, new DATA2(null).address);
            // DATA2's data defaults to the alternating pattern 0xAAAA.
            Assert.Equal(0xAAAA, new DATA2(null).data);

            // Without a communicator a selected register keeps its data, as write sends nothing.
            clk.IsSelected = true;
            clk.read();
            Assert.Equal((7 << 11) | (1 << 6) | (31 << 1) | 1, clk.Data);
        }

        [Fact]
        public async Task HarmonicsFoldIntoTheFirstZone()
        {
            var prms = new adc_lib_v2 { CarrierDetect = false };
            // 10 Hz at fs 80 over 8192 points lies on bin 1024, so the harmonics fold as in the
            // 035 test.
            var data = prms.GetSinus(8192, 80, 10);
            // The 4th harmonic lies on fs/2 and stays there.
            var update = Task.Run(() => prms.DATA = data);
            Assert.Same(update, await Task.WhenAny(update, Task.Delay(30000)));
            Assert.Equal(new[] { 0, 2048, 3072, 4096, 3072, 2048, 1024, 0 }, prms.h_position);

            // adc_lib runs on the same data but places the fs/2 harmonic one bin lower, at 4095.
            var lib = new adc_lib { CarrierDetect = false };
            update = Task.Run(() => lib.DATA = data);
            Assert.Same(update, await Task.WhenAny(update, Task.Delay(30000)));
            Assert.Equal(new[] { 0, 2048, 3072, 4095, 3072, 2048, 1024, 0 }, lib.h_position);
        }

        [Fact]
        public void FullScaleFiguresTakeAwayTheSignalLevel()
        {
            var lib = new adc_lib();
            // Scaling by a quarter about mid-code 32767.5 drops the tone 20·log10(4) ≈ 12.04 dB
            // below its GetSinus level.
            lib.DATA = lib.GetSinus(8192, 80, 12.5).Select(x => (x - 32767.5) / 4 + 32767.5).ToArray();
            Assert.InRange(lib.SIGamp_db, -20, -3);
            // Each full-scale figure must differ from its plain one by the same amount, to six
            // decimal places.
            Assert.Equal(lib.SNRFS - lib.SNR, lib.SNDRFS - lib.SNDR, 6);
        }

        [Fact]
        public void OtherSpurIsFoundWithThreeHarmonics()
        {
            // All three analysis classes are driven through the GALREVIA IAdcParameters interface;
            // solmenix_adc_lib is given Fs 80 to match the 80 Hz sampling of the sine.
            foreach (var prms in new GALREVIA.Model.adc_lib.IAdcParameters[] { new adc_lib_v2(), new solmenix_adc_lib { Fs = 80 }, new adc_lib() })
            {
                prms.Nharms = 3;
                prms.DATA = new adc_lib_v2().GetSinus(8192, 80, 12.5);
                Assert.NotEqual(0, prms.otherspur_dBc);
            }
        }

        [Fact]
        public void CarrierDetectSetsFin()
        {
            // Fin 1 is a wrong starting value; with carrier detection left at its default it
            // becomes the tone's 12.5 Hz, bin 1280 of 8192 at fs 80.
            var prms = new adc_lib_v2 { Fin = 1 };
            prms.DATA = prms.GetSinus(8192, 80, 12.5);
            Assert.Equal(12.5, prms.Fin);
            // The images are Fin, then k·80 − 12.5 and k·80 + 12.5 for k = 1, 2, 3, giving 67.5,
            // 92.5, 147.5, 172.5, 227.5 and 252.5.
            Assert.Equal(new[] { 12.5, 67.5, 92.5, 147.5, 172.5, 227.5, 252.5 }, prms.Fin_nyquist);
            Assert.True(prms.SNR > 80);
        }

        [Fact]
        public void SpectrumNeedsAnEvenSampleCount()
        {
            var prms = new adc_lib_v2();
            // An odd count such as 7 cannot be halved for the spectrum, and setting DATA to it
            // throws.
            Assert.Throws<AdcParametersException>(() => prms.DATA = new double[7]);
        }

        [Fact]
        public void CSVLoaderRejectsAnOddLineCount()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "1", "2", "3" });
            // Three lines are refused, with no particular exception type required; four lines load
            // as doubles in file order.
            Assert.ThrowsAny<Exception>(() => new CSVLoader().load(path));
            File.WriteAllLines(path, new[] { "1", "2", "3", "4" });
            Assert.Equal(new double[] { 1, 2, 3, 4 }, new CSVLoader().load(path));
            File.Delete(path);
        }
    }
}
