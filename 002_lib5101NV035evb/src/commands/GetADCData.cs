/*
 * Sends one request for a run of ADC samples and unpacks the reply into 24-bit values. The
 * constructor packs a command code, the word count high byte first, the word length, the channel
 * and the ADC number into an 8-byte payload. It keeps its own copy of the count, rounded down to a
 * multiple of 16. After sending, execute reads one 48-byte packet per 16 words and appends each
 * decoded packet. It stops when the count is reached, when the token is cancelled, or when any
 * other failure occurs.
 */
using System;
using System.Threading;


namespace lib5101NV035_evb.commands
{
    public class GetADCData : Command
    {
        /// <summary>
        /// Left at its default when the five-argument constructor is used, so
        /// ThrowIfCancellationRequested then never throws.
        /// </summary>
        CancellationToken ct;
        protected const int words_in_packet = 16;   // количество 24-х битных слов в пакете
        protected uint wordsnum;
        protected int bytesPerPacket;
        protected int bytesPerWord;

        public GetADCData(ICommunication io, uint wordsnum, WordLength wordlen, 
            ChNumber chnumber, ADCNumber adcnumber, CancellationToken token) : this(io, wordsnum, wordlen, chnumber,  adcnumber)
        {
            ct = token;
        }
        public GetADCData(ICommunication io, uint wordsnum, WordLength wordlen, ChNumber chnumber, ADCNumber adcnumber) : base(io)
        {
            var payload = new byte[8];
            payload[0] = (byte)Codes.get_adc_data;
            payload[1] = (byte)(wordsnum >> 24);
            payload[2] = (byte)(wordsnum >> 16);
            payload[3] = (byte)(wordsnum >> 8);
            payload[4] = (byte)(wordsnum);

            // Only whole 16-word packets are read: 50 becomes 48 (three packets), and 10 becomes
            // 0, so execute sends and returns an empty array.
            if (wordsnum % words_in_packet > 0)
                wordsnum = wordsnum / words_in_packet * words_in_packet;
            this.wordsnum = wordsnum;

            bytesPerWord = 3; // 3 байта на слово
            
            bytesPerPacket = bytesPerWord * words_in_packet;
           
            payload[5] = (byte)wordlen;
            payload[6] = (byte)chnumber;
            payload[7] = (byte)adcnumber;

            setPayload(payload);
        }
        /// <summary>
        /// Turns one 48-byte packet into 16 words, three bytes each, high byte first; bytes 0x12,
        /// 0x34, 0x56 give 0x123456.
        /// </summary>
        uint[] getIntArray(byte[] b)
        {
            var res = new uint[words_in_packet];
             for (int i = 0; i < res.Length; i++)
            {
                uint b2 = (uint)((bytesPerWord == 3) ? b[3 * i] << 16 : 0);
                uint b1 = (uint)(b[3 * i + 1]) << 8;
                uint b0 = b[3 * i + 2];
                res[i] = b2 | b1 | b0;
            }
            return res;
        }
        public override dynamic execute()
        {
            uint[] res = new uint[0];
            int rcount = 0;
            var tmp = new uint[wordsnum];
            if (send())
            {
                try
                {
                    for (int i = 0; i < wordsnum / words_in_packet; i++)
                    {
                        ct.ThrowIfCancellationRequested();
                        // Each call asks for exactly one packet, 3 × 16 = 48 bytes, with 60000 as
                        // the timeout argument.
                        byte[] r = receive(bytesPerPacket, 60000);
                        var r_ = getIntArray(r);
                        Array.Copy(r_, 0, tmp, rcount, r_.Length);
                        rcount += r_.Length;
                    }
                }
                catch(OperationCanceledException ex)
                {
                    throw ex;
                }
                catch (Exception)
                {
                }
                // Any failure other than cancellation ends the loop without an error. Packets
                // already decoded are still returned, trimmed to rcount.
                res = new uint[rcount];
                Array.Copy(tmp, 0, res, 0, rcount);
            }
            return res;
        }
    }
}
