// Stand-in for the 5101НВ035 evaluation board, not the board itself: it serves the board's
// serial protocol on a Linux pseudo-terminal, so that lib5101NV035_evb can be run and tested
// where no board is attached. The samples are a test tone computed from Frequency, SampleRate
// and Level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Board035
{
    public class Board035Stub : IDisposable
    {
        private static readonly byte[] preamble = { 0x45, 0x67, 0x89 };
        private static readonly byte[] postamble = { 0xCD, 0xEF, 0x12 };
        private const int O_RDWR = 2, O_NOCTTY = 0x100;
        private const int rateWords = 16384;

        /// <summary>
        /// Path that the library opens: the link, when one was asked for, else the slave itself.
        /// </summary>
        public string PortName { get; }
        public double Frequency { get; set; } = 101.3;
        public double SampleRate { get; set; } = 1e6 / 960;
        /// <summary>
        /// Tone amplitude as a part of full scale.
        /// </summary>
        public double Level { get; set; } = 0.9;
        public byte Version { get; set; } = 3;
        /// <summary>
        /// Divider of the last clock source toggle (0x09), -1 before any.
        /// </summary>
        public int ClockDivider { get; private set; } = -1;

        private readonly Dictionary<int, int>[] chips = { new Dictionary<int, int>(), new Dictionary<int, int>() };
        private readonly int master, slave;
        private readonly string link;
        private readonly Thread thread;
        private volatile bool stop;
        private readonly List<byte> rx = new List<byte>();

        public Board035Stub(string linkPath = null)
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new IOException("pseudo-terminal not available");
            string name = Marshal.PtrToStringAnsi(ptsname(master));
            // Kept open so that the master does not fail while no client holds the port.
            slave = open(name, O_RDWR | O_NOCTTY);
            PortName = name;
            if (linkPath != null)
            {
                File.Delete(linkPath);
                File.CreateSymbolicLink(linkPath, name);
                PortName = link = linkPath;
            }
            reset();
            thread = new Thread(serve) { IsBackground = true };
            thread.Start();
        }

        private void reset()
        {
            foreach (var regs in chips)
            {
                regs.Clear();
                regs[0x0] = 0x000081;
                regs[0xC] = 0x110000;
            }
        }

        private void serve()
        {
            var buf = new byte[4096];
            var fds = new PollFd[] { new PollFd { fd = master, events = 1 } };
            while (!stop)
            {
                if (poll(fds, 1, 100) <= 0 || (fds[0].revents & 1) == 0)
                    continue;
                int n = (int)read(master, buf, buf.Length);
                if (n <= 0) { Thread.Sleep(10); continue; }
                for (int i = 0; i < n; i++) rx.Add(buf[i]);
                parse();
            }
        }

        /// <summary>
        /// Takes every whole frame from the bytes received, dropping bytes before a preamble.
        /// </summary>
        private void parse()
        {
            while (true)
            {
                int start = -1;
                for (int i = 0; i + 2 < rx.Count; i++)
                    if (rx[i] == preamble[0] && rx[i + 1] == preamble[1] && rx[i + 2] == preamble[2]) { start = i; break; }
                if (start < 0) { if (rx.Count > 2) rx.RemoveRange(0, rx.Count - 2); return; }
                rx.RemoveRange(0, start);
                if (rx.Count < 4) return;
                byte ctrl = rx[3];
                int len = ctrl & 0x3F, total = 4 + len + 3;
                if (rx.Count < total) return;
                bool framed = rx[total - 3] == postamble[0] && rx[total - 2] == postamble[1] && rx[total - 1] == postamble[2];
                byte[] pl = rx.GetRange(4, len).ToArray();
                rx.RemoveRange(0, framed ? total : 1);
                if (framed)
                {
                    if ((ctrl & 0x80) == 0) chip(pl, (ctrl & 0x40) != 0);
                    else command(pl);
                }
            }
        }

        private void chip(byte[] pl, bool read)
        {
            if (pl.Length < 2 || pl[0] < 1 || pl[0] > chips.Length) return;
            var regs = chips[pl[0] - 1];
            if (read)
            {
                regs.TryGetValue(pl[1], out int v);
                send(false, new byte[] { pl[0], pl[1], (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
            }
            // Address 0 is COM when written and STAT when read, so a write leaves STAT as it is.
            else if (pl.Length >= 6 && pl[1] != 0)
                regs[pl[1]] = (pl[3] << 16) | (pl[4] << 8) | pl[5];
        }

        private void command(byte[] pl)
        {
            if (pl.Length < 1) return;
            switch (pl[0])
            {
                case 0x00:
                    send(true, new byte[] { 0, 0, Version });
                    break;
                case 0x01:
                    reset();
                    break;
                case 0x02:
                    capture(word(pl, 1), pl[5], 1);
                    break;
                case 0x07:
                    if (pl[7] >= 1 && pl[7] <= chips.Length)
                        chips[pl[7] - 1][pl[8]] = (int)word(pl, 9);
                    capture(word(pl, 1), pl[5], 1);
                    break;
                case 0x08:
                    capture(word(pl, 1), pl[5], 8);
                    break;
                case 0x05:
                    send(true, sdde((int)word(pl, 1) + 5));
                    break;
                case 0x04:
                    var cnt = new byte[rateWords * 4];
                    for (int i = 0; i < rateWords; i++)
                    {
                        int v = i + 1;
                        cnt[4 * i] = (byte)(v >> 24); cnt[4 * i + 1] = (byte)(v >> 16);
                        cnt[4 * i + 2] = (byte)(v >> 8); cnt[4 * i + 3] = (byte)v;
                    }
                    writeAll(cnt);
                    break;
                case 0x09:
                    if (pl.Length > 1) ClockDivider = pl[1];
                    break;
            }
        }

        private static uint word(byte[] pl, int i)
        {
            return (uint)(pl[i] << 24 | pl[i + 1] << 16 | pl[i + 2] << 8 | pl[i + 3]);
        }

        /// <summary>
        /// Offset binary code of the tone at sample n: word length 1 gives 16-bit codes, 0 the
        /// chip's 20-bit codes.
        /// </summary>
        public uint Sample(long n, int bits)
        {
            double full = Math.Pow(2, bits) - 1;
            double v = (1 + Level * Math.Sin(2 * Math.PI * Frequency * n / SampleRate)) / 2 * full;
            return (uint)Math.Round(Math.Min(full, Math.Max(0, v)));
        }

        /// <summary>
        /// Sends the words in frames of 16 three-byte words; with several channels each sample
        /// time gives one word per channel in turn.
        /// </summary>
        private void capture(uint count, byte wordlen, int channels)
        {
            int bits = wordlen == 1 ? 16 : 20;
            var pl = new byte[48];
            for (uint w = 0; w + 16 <= count; w += 16)
            {
                for (int k = 0; k < 16; k++)
                {
                    uint v = Sample((w + k) / channels, bits);
                    pl[3 * k] = (byte)(v >> 16); pl[3 * k + 1] = (byte)(v >> 8); pl[3 * k + 2] = (byte)v;
                }
                send(true, pl);
            }
        }

        /// <summary>
        /// First-order sigma-delta bit stream of the tone, eight bits a byte, first bit highest.
        /// </summary>
        private byte[] sdde(int count)
        {
            var res = new byte[count];
            double integ = 0;
            for (int i = 0; i < count * 8; i++)
            {
                double x = Level * Math.Sin(2 * Math.PI * Frequency * i / SampleRate);
                int bit = integ >= 0 ? 1 : 0;
                integ += x - (bit == 1 ? 1 : -1);
                res[i / 8] |= (byte)(bit << (7 - i % 8));
            }
            return res;
        }

        private void send(bool fromMcu, byte[] pl)
        {
            var f = new byte[pl.Length + 7];
            Array.Copy(preamble, f, 3);
            f[3] = (byte)((fromMcu ? 0x80 : 0) | 0x40 | (pl.Length & 0x3F));
            Array.Copy(pl, 0, f, 4, pl.Length);
            Array.Copy(postamble, 0, f, 4 + pl.Length, 3);
            writeAll(f);
        }

        private void writeAll(byte[] data)
        {
            int done = 0;
            while (done < data.Length && !stop)
            {
                var rest = new byte[data.Length - done];
                Array.Copy(data, done, rest, 0, rest.Length);
                int n = (int)write(master, rest, rest.Length);
                if (n <= 0) { Thread.Sleep(5); continue; }
                done += n;
            }
        }

        public void Dispose()
        {
            stop = true;
            thread.Join();
            close(slave);
            close(master);
            if (link != null) File.Delete(link);
        }

        public static void Main(string[] args)
        {
            using (var board = new Board035Stub(args.Length > 0 ? args[0] : null))
            {
                Console.WriteLine("5101NV035 board stand-in serves " + board.PortName + " (Ctrl+C stops it)");
                var done = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                done.WaitOne();
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] private static extern nint read(int fd, byte[] buf, nint count);
        [DllImport("libc", SetLastError = true)] private static extern nint write(int fd, byte[] buf, nint count);
        [DllImport("libc", SetLastError = true)] private static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);
        [DllImport("libc")] private static extern int close(int fd);
    }
}
