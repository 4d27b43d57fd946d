/*
 * Checks the bytes that register and command classes send, using a link that records every write
 * and times out on every read. Each frame starts 0x45 0x67 0x89 and ends 0xCD 0xEF 0x12.
 * ConfigRegister quietly keeps its old value when given an out-of-range one, while TrimRegister1
 * throws. TEST adds fixed bits to the fields that are set.
 */
using System;
using System.Collections.Generic;
using lib5101NV035_evb.registers;
using lib5101NV035_evb.registers.rw;
using Xunit;

namespace lib5101NV035_evb.Tests
{
    /// <summary>
    /// The frame layout and the register classes' bit fields, on a link that records what is sent.
    /// </summary>
    public class FrameAndRegisterTests
    {
        /// <summary>
        /// Because read always throws TimeoutException, any Read gets no reply, which is why
        /// cfg.Read returns false below.
        /// </summary>
        private class RecordingLink : ICommunication
        {
            /// <summary>
            /// Holds the written arrays in the order they were sent.
            /// </summary>
            public List<byte[]> Sent = new List<byte[]>();
            public bool open() { return true; }
            public bool open(string port) { return true; }
            public bool close() { return true; }
            public int avaliable { get { return 0; } }
            public bool write(byte[] data) { Sent.Add(data); return true; }
            public int read(byte[] data, int timeout) { throw new TimeoutException(); }
            public void discardOut() { }
            public void discardIn() { }
        }

        private readonly RecordingLink link = new RecordingLink();

        [Fact]
        public void FramesCarryDestinationModeAndLength()
        {
            var cfg = new ConfigRegister(link) { FS = 5, MDS = 4 };
            Assert.True(cfg.Write(ADCNumber._2));
            Assert.False(cfg.Read(ADCNumber._1));
            new commands.ToggleClkSource(link, 0x105).execute();

            // In all three frames the low bits of the fourth byte count the bytes up to the
            // trailer (6, 2, 2), and its top bits tell the frames apart (0x00, 0x40, 0x80). Data
            // 0x008500 is FS 5 << 8 plus MDS 4 << 13.
            Assert.Equal(new byte[] { 0x45, 0x67, 0x89, 0x06, 2, 0x1, 0, 0x00, 0x85, 0x00, 0xCD, 0xEF, 0x12 }, link.Sent[0]);
            Assert.Equal(new byte[] { 0x45, 0x67, 0x89, 0x42, 1, 0x1, 0xCD, 0xEF, 0x12 }, link.Sent[1]);
            Assert.Equal(new byte[] { 0x45, 0x67, 0x89, 0x82, 0x09, 0x05, 0xCD, 0xEF, 0x12 }, link.Sent[2]);
        }

        [Fact]
        public void ConfigRegisterGuardsAndMasks()
        {
            var cfg = new ConfigRegister(link) { RANGE = 5, MDS = 4, FS = 9, CHD = 0xAB };
            cfg.RANGE = 8;
            cfg.MDS = 8;
            cfg.FS = 16;
            cfg.CHD = 256;
            cfg.CONV = 2;
            // RANGE 8, MDS 8, FS 16 and CHD 256 are all rejected, so the earlier values remain,
            // and CONV stays 0.
            Assert.Equal(new[] { 5, 4, 9, 0xAB, 0 }, new[] { cfg.RANGE, cfg.MDS, cfg.FS, cfg.CHD, cfg.CONV });
            // This works out to 0xA00000 + 0x8000 + 0x900 + 0xAB = 0xA089AB.
            Assert.Equal((5 << 21) | (4 << 13) | (9 << 8) | 0xAB, cfg.Data);
        }

        [Fact]
        public void TrimRegister1ThrowsOutOfRange()
        {
            var trm = new TrimRegister1(link);
            // A new TrimRegister1 starts with RCTRIM at 17.
            Assert.Equal(17, trm.RCTRIM);
            Assert.Throws<ArgumentException>(() => trm.TUNE = 4);
            Assert.Throws<ArgumentException>(() => trm.RCTRIM = 64);
            trm.IDACA_X = 128;
            // 0x110000 is 17 << 16, so IDACA_X set to 128 adds no bits to Data.
            Assert.Equal(0x110000, trm.Data);
        }

        [Fact]
        public void TestRegisterWritesItsFixedBits()
        {
            var test = new TEST(link) { ChannelSelect = 3, ATPG = 1 };
            test.Write(ADCNumber._1);
            Assert.Equal(0xCAF331, test.Data);
            // Bytes 7 to 9 of the frame carry Data with the high byte first.
            Assert.Equal(new byte[] { 0xCA, 0xF3, 0x31 }, link.Sent[0][7..10]);
        }
    }
}
