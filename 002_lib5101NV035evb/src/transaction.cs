/*
 * Frames bytes for the serial link and reads framed replies. A frame is a three-byte preamble, one
 * control byte, the payload and a three-byte postamble. Subclasses set the mode, call setPayload
 * and then send; for replies they call a receive overload that checks both markers and returns
 * only the payload. OnSend and OnReceive expose the raw bytes. The built frame is held in buf, so
 * each instance handles one exchange at a time.
 */
using System;
using System.Threading;
using System.Diagnostics;

namespace lib5101NV035_evb
{
    public abstract class Transaction
    {
        private static readonly byte[] preamble = { 0x45, 0x67, 0x89 };
        private static readonly byte[] postamble = { 0xCD, 0xEF, 0x12 };

        protected enum Destination
        {
            Ic,
            Microcontroller
        };
        protected enum Mode
        {
            Write,
            Read
        };

        protected ICommunication io;

        private byte[] buf;
        private Destination dest;
        private Mode mode;

        protected Transaction(ICommunication _io, Destination _dest, Mode _mode)
        {
            io = _io;
            dest = _dest;
            mode = _mode;
            setPayload(new byte[0]);
        }

        protected Transaction(ICommunication _io, Destination _dest)
        {
            io = _io;
            dest = _dest;
        }

        /// <summary>
        /// Bit 7 is set for the microcontroller, bit 6 for a read, and the low six bits carry the
        /// payload length, so a 64-byte payload encodes as 0. A 6-byte write to the chip gives
        /// 0x06, a 2-byte chip read gives 0x42, and an empty microcontroller write gives 0x80.
        /// </summary>
        private byte getCtrl(Destination _dest, Mode _mode, byte len)
        {
            byte d = (_dest == Destination.Ic) ? (byte)0x00 : (byte)0x80;
            byte m = (_mode == Mode.Write) ? (byte)0x00 : (byte)0x40;
            byte l = (byte)(len & 0x3F);
            return (byte)(0 | d | m | l);
        }

        public event Action<byte[]> OnSend;
        public event Action<byte[]> OnReceive;

        private bool checkPreample(byte[] rd)
        {
            return (rd[0] == preamble[0]) & (rd[1] == preamble[1]) & (rd[2] == preamble[2]);
        }

        private bool checkPostamble(byte[] rd)
        {
            return checkPostamble(rd, rd.Length - 1);
        }

        /// <summary>
        /// Compares the postamble that ends at index ind, so a frame can be checked inside a larger
        /// buffer.
        /// </summary>
        private bool checkPostamble(byte[] rd, int ind)
        {
            return (rd[ind] == postamble[2]) & (rd[ind - 1] == postamble[1]) & 
                (rd[ind - 2] == postamble[0]);
        }

        /// <summary>
        /// Encodes the current dest and mode into the control byte, so setMode must come before
        /// this call. A 6-byte payload gives a 13-byte frame, with the control byte at index 3 and
        /// the payload at indexes 4 to 9.
        /// </summary>
        protected void setPayload(byte[] _pl)
        {
            buf = new byte[preamble.Length + 1 + _pl.Length + postamble.Length];
            Array.Copy(preamble, buf, preamble.Length);
            Array.Copy(_pl, 0, buf, preamble.Length + 1, _pl.Length);
            buf[preamble.Length] = getCtrl(dest, mode, (byte)_pl.Length);
            Array.Copy(postamble, 0, buf, preamble.Length + 1 + _pl.Length, postamble.Length);
        }

        protected void setMode(Mode _mode)
        {
            mode = _mode;
        }

        /// <summary>
        /// Clears unread input first so that a stale reply is not taken as the answer to this
        /// frame; a write failure, whether thrown or returned, gives false and no OnSend.
        /// </summary>
        protected bool send()
        {
            io.discardIn();
            var res = false;
            try
            {
                res = io.write(buf);
            }
            catch (Exception e)
            {

            }
            if (res) OnSend?.Invoke(buf);
            return res;
        }

        /// <summary>
        /// Busy-waits until the whole frame, pl_len plus 7 bytes, is buffered, and throws
        /// TimeoutException after timeout milliseconds; it then reads the frame in one call. A
        /// short read, or a wrong preamble or postamble, throws FormatException; OnReceive sees the
        /// raw frame before those checks.
        /// </summary>
        protected byte[] receive(int pl_len, int timeout)
        {
            var rx = new byte[preamble.Length + 1 + pl_len + postamble.Length];
            Stopwatch sw = new Stopwatch();
            sw.Start();
            try
            {
                var time1 = (1000 * sw.ElapsedTicks) / Stopwatch.Frequency;
                while (io.avaliable < rx.Length)
                {
                    var time2 = (1000 * sw.ElapsedTicks) / Stopwatch.Frequency;
                    if (Math.Abs(time2-time1) > timeout)
                        throw new TimeoutException();
                }

                var len = io.read(rx, 100);
                OnReceive?.Invoke(rx);
                if (len != rx.Length)
                {
                    throw new FormatException(
                        string.Format("Неверный размер ответа (={0})", len));
                }

                if (!checkPreample(rx))
                {
                    throw new FormatException(
                        string.Format("Несовпадение преамбулы"));
                }

                if (!checkPostamble(rx))
                {
                    throw new FormatException(
                        string.Format("Несовпадение постамбулы"));
                }
                
            }
            catch (Exception e) { throw e; }
            
            var res = new byte[pl_len];
            Array.Copy(rx, preamble.Length + 1, res, 0, pl_len);
            return res;
        }

        /// <summary>
        /// Reads 16 KB chunks into a large buffer until a 100 ms read times out, and that silence
        /// marks the end of the reply. The total must then equal pl_len plus 7, and the postamble
        /// is checked against the last received byte. Other exceptions pass to the caller.
        /// </summary>
        protected byte[] receive(int pl_len)
        {
            byte[] res = new byte[0];
            byte[] rx;
            if (pl_len < 1048576)
            {
                rx = new byte[1048576];
            }
            else
            {
                rx = new byte[1048576 * 1024];
            }
            var len = 0;
            var temp = new byte[16384];
            try
            {
                while (true)
                {
                    // Each chunk is copied out before OnReceive, because temp is reused by the
                    // next read.
                    var l = io.read(temp, 100);
                    if (l > 0)
                    {
                        Array.Copy(temp, 0, rx, len, l);
                        var tem = new byte[l];
                        Array.Copy(temp, 0, tem, 0, l);
                        OnReceive?.Invoke(tem);
                    }
                    len += l;
                }
            }
            catch (TimeoutException e)
            {
                if (len != (pl_len + preamble.Length + 1 + postamble.Length))
                {
                    throw new FormatException(
                        string.Format("Неверный размер ответа (={0})", len));
                }

                if (!checkPreample(rx))
                {
                    throw new FormatException(
                        string.Format("Несовпадение преамбулы"));
                }

                if (!checkPostamble(rx, len - 1))
                {
                    throw new FormatException(
                        string.Format("Несовпадение постамбулы"));
                }

                res = new byte[pl_len];
                Array.Copy(rx, preamble.Length + 1, res, 0, pl_len);

                return res;
            }
        }

        /// <summary>
        /// Works like the overload above, but checks the token before each read and rethrows
        /// cancellation; any other exception raised while reading returns an empty array instead of
        /// throwing.
        /// </summary>
        protected byte[] receive(int pl_len, CancellationToken ct)
        {
            byte[] res = new byte[0];
            byte[] rx;
            if (pl_len < 1048576)
            {
                rx = new byte[1048576];
            }
            else
            {
                rx = new byte[1048576 * 1024];
            }
            var len = 0;
            var temp = new byte[16384];
            
            try
            {
                while (true)
                {
                    ct.ThrowIfCancellationRequested();
                    var l = io.read(temp, 100);
                    if (l > 0)
                    {
                        Array.Copy(temp, 0, rx, len, l);
                        var tem = new byte[l];
                        Array.Copy(temp, 0, tem, 0, l);
                        OnReceive?.Invoke(tem);
                    }
                    len += l;
                }
            }
            catch (TimeoutException e)
            {
                if (len != (pl_len + preamble.Length + 1 + postamble.Length))
                {
                    throw new FormatException(
                        string.Format("Неверный размер ответа (={0})", len));
                }

                if (!checkPreample(rx))
                {
                    throw new FormatException(
                        string.Format("Несовпадение преамбулы"));
                }

                if (!checkPostamble(rx, len - 1))
                {
                    throw new FormatException(
                        string.Format("Несовпадение постамбулы"));
                }

                res = new byte[pl_len];
                Array.Copy(rx, preamble.Length + 1, res, 0, pl_len);

                return res;
            }
            catch (OperationCanceledException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                return res;
            }
        }
    }
}
