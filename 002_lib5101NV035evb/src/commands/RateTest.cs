/*
 * Measures link throughput. It sends a one-byte request, then reads chunks with a 100 timeout
 * until a read throws TimeoutException. It then checks that the stream is consecutive 32-bit
 * big-endian counters starting at 1.
 */
using System;

#region объявление классов Command для различных типов взаимодействия с АЦП
namespace lib5101NV035_evb.commands
{
    /// <summary>
    /// команда проверки USB связи
    /// </summary>
    public class RateTest : Command
    {

        public RateTest(ICommunication io) : base(io)
        {
            var payload = new byte[1];
            payload[0] = (byte)Codes.rate_test;
            setPayload(payload);
        }

        /// <summary>
        /// Compares length / 4 counters, high byte first, against 1, 2, 3 and so on; any mismatch
        /// or a non-positive length gives false.
        /// </summary>
        bool checkData(byte[] data, int length)
        {
            if (length <= 0)  return false;
            int llen = length / 4;
            int val = 1;
            for (int i = 0; i < llen; i++)
            {
                if ((data[i * 4] << 24 | data[i * 4 + 1] << 16 | data[i * 4 + 2] << 8 | data[i * 4 + 3]) != val)
                    return false;
                val++;
            }
            return true;
        }

        public override dynamic execute()
        {
            if (send())
            {
                byte[] data = new byte[1048576];
                int length = 0;
                byte[] temp = new byte[16384];
                int val = 0;
                try
                {
                    // This loop is left only by an exception; other exceptions are rethrown to the
                    // caller.
                    while (true)
                    {
                        val = io.read(temp, 100);
                        if (val > 0) Array.Copy(temp, 0, data, length, val);
                        length += val;
                    }
                }
                catch (TimeoutException)
                {
                    // The last four bytes are excluded from the check. For 8196 bytes received,
                    // 2048 counters are checked and 8 (length / 1024) is returned; a failed check
                    // gives -1.
                    return (checkData(data, length - 4)) ? length / 1024 : -1;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return -1;
        }
    }
}
#endregion
