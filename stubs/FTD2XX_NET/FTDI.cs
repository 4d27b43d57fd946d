// Stand-in for FTDI's managed D2XX wrapper (FTD2XX_NET), not the wrapper itself: the real one
// needs the FTDI driver and a USB device. It holds only the members that Demo ADC calls and
// emulates the 5101НВ045 board behind the USB bridge (DemoBoard), so the program's
// Communicator can be run and tested where no board is attached.
using System;
using System.Collections.Generic;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR
        }

        public class FT_FLOW_CONTROL
        {
            public const UInt16 FT_FLOW_RTS_CTS = 0x0100;
        }

        public class FT_PURGE
        {
            public const UInt32 FT_PURGE_RX = 0x01;
        }

        public class FT_DEVICE_INFO_NODE
        {
            public string Description;
            public UInt32 ID;
        }

        private readonly Queue<byte> rx = new Queue<byte>();

        public bool IsOpen { get; private set; }

        public FT_STATUS GetNumberOfDevices(ref UInt32 devcount)
        {
            devcount = 1;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            if (devicelist.Length < 1) return FT_STATUS.FT_IO_ERROR;
            devicelist[0] = new FT_DEVICE_INFO_NODE { Description = DemoBoard.Description, ID = 0x04036010 };
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByDescription(string description)
        {
            if (description != DemoBoard.Description) return FT_STATUS.FT_DEVICE_NOT_FOUND;
            IsOpen = true;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetBitMode(byte mask, byte mode) { return status(); }
        public FT_STATUS SetLatency(byte latency) { return status(); }
        public FT_STATUS InTransferSize(UInt32 size) { return status(); }
        public FT_STATUS SetFlowControl(UInt16 flow, byte xon, byte xoff) { return status(); }

        private FT_STATUS status()
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        /// <summary>
        /// Takes 5-byte FPGA frames: the address in the low 6 bits of byte 0, then 24 bits in four
        /// 6-bit groups, most significant first. The board's answers are queued for Read.
        /// </summary>
        public FT_STATUS Write(byte[] data, int length, ref UInt32 written)
        {
            written = 0;
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            for (int i = 0; i + 5 <= length; i += 5)
            {
                int value = (data[i + 1] & 0x3F) << 18 | (data[i + 2] & 0x3F) << 12 | (data[i + 3] & 0x3F) << 6 | (data[i + 4] & 0x3F);
                foreach (byte b in DemoBoard.Frame(data[i] & 0x3F, value))
                    rx.Enqueue(b);
            }
            written = (UInt32)length;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Hands out what is queued, at most count bytes.
        /// </summary>
        public FT_STATUS Read(byte[] data, UInt32 count, ref UInt32 read)
        {
            read = 0;
            if (!IsOpen) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            while (read < count && rx.Count > 0)
                data[read++] = rx.Dequeue();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Purge(UInt32 mask)
        {
            if ((mask & FT_PURGE.FT_PURGE_RX) != 0) rx.Clear();
            return status();
        }

        public FT_STATUS Close()
        {
            IsOpen = false;
            rx.Clear();
            return FT_STATUS.FT_OK;
        }
    }

    /// <summary>
    /// The 5101НВ045 board as the FPGA behind the bridge answers: its SPI registers, and samples
    /// of a test tone with a small 2nd harmonic and a little noise.
    /// </summary>
    public static class DemoBoard
    {
        public const string Description = "FENBEVEL DEMO A";
        private const int spi_tx = 0x01, samples_number = 0x03;

        public static double SampleRate { get; set; } = 78.125;
        public static double Frequency { get; set; } = 10;
        /// <summary>
        /// Tone amplitude as a part of full scale.
        /// </summary>
        public static double Level { get; set; } = 0.9;

        private static readonly Dictionary<int, ushort> regs = new Dictionary<int, ushort>();
        private static readonly Random noise = new Random();

        public static ushort ReadRegister(int addr)
        {
            lock (regs)
            {
                regs.TryGetValue(addr, out ushort v);
                return v;
            }
        }

        internal static byte[] Frame(int addr, int value)
        {
            if (addr == spi_tx)
            {
                int reg = (value >> 16) & 0x7F;
                ushort word = (ushort)value;
                lock (regs)
                {
                    if ((value & 0x800000) != 0)
                        regs.TryGetValue(reg, out word);
                    else
                        regs[reg] = word;
                }
                return new byte[] { (byte)(word >> 8), (byte)word };
            }
            if (addr == samples_number)
            {
                var res = new byte[3 * value];
                for (int n = 0; n < value; n++)
                {
                    double x = Level * Math.Sin(2 * Math.PI * Frequency * n / SampleRate)
                        + 0.001 * Math.Sin(2 * Math.PI * 2 * Frequency * n / SampleRate)
                        + (noise.NextDouble() - 0.5) * 4 / 65535;
                    ushort code = (ushort)Math.Round(Math.Min(65535, Math.Max(0, (1 + x) / 2 * 65535)));
                    res[3 * n + 1] = (byte)(code >> 8);
                    res[3 * n + 2] = (byte)code;
                }
                return res;
            }
            return new byte[0];
        }
    }
}
