/*
 * Runs each AdcDevice job against a Board035Stub and checks the results. xUnit builds a new
 * instance for every test, so each test gets its own stub and a device that the constructor has
 * already opened on the stub's port. Dispose closes the device and then the stub. Tests either set
 * stub state first, such as Version, or read it afterwards, such as ClockDivider. They compare
 * returned words with board.Sample values, treating 0 as success and -1 as failure.
 */
using System;
using System.Linq;
using Board035;
using lib5101NV035_evb;
using Xunit;

namespace lib5101NV035_evb.Tests
{
    /// <summary>
    /// The library's jobs through AdcDevice and SPComm, on the board stand-in.
    /// </summary>
    public class AdcDeviceTests : IDisposable
    {
        private readonly Board035Stub board = new Board035Stub();
        private readonly AdcDevice adc = new AdcDevice();

        public AdcDeviceTests()
        {
            // Every test needs an open device, so a failed open stops the test here.
            Assert.Equal(0, adc.open(board.PortName));
        }

        public void Dispose()
        {
            // The device is closed before the stub is disposed, the reverse of the order they were
            // set up in.
            adc.close();
            board.Dispose();
        }

        [Fact]
        public void CloseThenOpenAgain()
        {
            Assert.Equal(0, adc.close());
            Assert.Equal(0, adc.open(board.PortName));
            // "3" is the version the stub reports when Version is left unset, as
            // StopCommandsAndClockSource also shows.
            Assert.Equal("3", adc.getVersion());
        }

        [Fact]
        public void GetVersion()
        {
            board.Version = 17;
            // The stub's numeric Version comes back from getVersion as a decimal string.
            Assert.Equal("17", adc.getVersion());
        }

        [Fact]
        public void WriteRegThenReadReg()
        {
            Assert.Equal(0, adc.writeReg(1, 0x1, 0x138500));
            Assert.Equal(0, adc.writeReg(2, 0x1, 0x000105));
            // Address 0x1 on chips 1 and 2 keeps two separate values.
            Assert.Equal(0x138500, adc.readReg(1, 0x1));
            Assert.Equal(0x000105, adc.readReg(2, 0x1));
        }

        [Fact]
        public void GetADCdataOneChannel()
        {
            uint[] words = adc.getADCdata(64, 1, 1, 1);
            // Word n must equal board.Sample(n, 16) for n from 0 to 63.
            Assert.Equal(Enumerable.Range(0, 64).Select(n => board.Sample(n, 16)), words);
        }

        [Fact]
        public void GetADCdataReadsOnlyWholePackets()
        {
            // 40 words are requested and 32 come back, so the count is cut down to a whole number
            // of packets.
            Assert.Equal(32, adc.getADCdata(40, 0, 1, 1).Length);
        }

        [Fact]
        public void GetADCdataAllChannelsInterleaved()
        {
            uint[] words = adc.getADCdata(64, 0, 1);
            Assert.Equal(64, words.Length);
            for (int i = 0; i < words.Length; i++)
                Assert.Equal(board.Sample(i / 8, 20), words[i]);
        }

        [Fact]
        public void GetADCdataWithRegisterWrite()
        {
            uint[] words = adc.getADCdata(0x0A, 0x00ABCD, 32, 1, 2, 1);
            Assert.Equal(32, words.Length);
            // The capture call also writes 0x00ABCD to register 0x0A on chip 1, and a later
            // readReg returns that value.
            Assert.Equal(0x00ABCD, adc.readReg(1, 0x0A));
        }

        [Fact]
        public void GetSDDEdataGivesFiveBytesMore()
        {
            byte[] bytes = adc.getSDDEdata(100, 1, 1, 1);
            Assert.Equal(105, bytes.Length);
            // Asking for 100 bytes returns 105, and the Contains check rejects a buffer that is
            // all 0x00 or all 0xFF.
            Assert.Contains(bytes, b => b != 0 && b != 0xFF);
        }

        [Fact]
        public void TestRateCountsKiB()
        {
            Assert.Equal(64, adc.testRate());
        }

        [Fact]
        public void ResetADCRestoresDefaults()
        {
            adc.writeReg(1, 0xC, 0x123456);
            Assert.Equal(0, adc.resetADC(1));
            // After the reset, the 0x123456 written earlier is replaced by the default 0x110000.
            Assert.Equal(0x110000, adc.readReg(1, 0xC));
        }

        [Fact]
        public void StopCommandsAndClockSource()
        {
            Assert.Equal(0, adc.stopDataADC());
            Assert.Equal(0, adc.stopDataSDDE());
            Assert.Equal(0, adc.toggleClkSource(5));
            // A correct version after the two stop commands shows the link still answers.
            Assert.Equal("3", adc.getVersion());
            Assert.Equal(5, board.ClockDivider);
        }

        [Fact]
        public void ReadOfAChipTheBoardLacksGivesMinusOne()
        {
            Assert.Equal(-1, adc.readReg(0, 0x1));
            // The board has no chip 0 or chip 3, so reading from either gives -1.
            Assert.Equal(-1, adc.readReg(3, 0x1));
        }

        [Fact]
        public void OpenOfAMissingPortGivesMinusOne()
        {
            // A port that does not exist returns -1 instead of throwing.
            Assert.Equal(-1, new AdcDevice().open("/dev/no-such-port"));
        }
    }
}
