/*
 * Reuses GetADCData's reading logic for a request that covers every channel. Its payload has no
 * channel byte, so channel 1 is passed to the base constructor only to satisfy it. After the base
 * payload is built, this constructor builds a 7-byte one and passes it to setPayload last.
 */
namespace lib5101NV035_evb.commands
{
    public class GetAllChADCData : GetADCData
    {
        public GetAllChADCData(ICommunication io, uint wordsnum, WordLength wordlen, ADCNumber adcnumber)
            : base(io, wordsnum, wordlen, ChNumber._1, adcnumber)
        {
            var payload = new byte[7];
            payload[0] = (byte)Codes.get_all_ch_data;
            payload[1] = (byte)(wordsnum >> 24);
            payload[2] = (byte)(wordsnum >> 16);
            payload[3] = (byte)(wordsnum >> 8);
            payload[4] = (byte)(wordsnum);
            // The same rounding as the base applies, e.g. 35 words → 32, so two packets are read.
            if (wordsnum % words_in_packet > 0)
                wordsnum = wordsnum / words_in_packet * words_in_packet;
            this.wordsnum = wordsnum;
            bytesPerWord = 3; // 3 байта на слово
            bytesPerPacket = bytesPerWord * words_in_packet;
            payload[5] = (byte)wordlen;
            payload[6] = (byte)adcnumber;

            setPayload(payload);
        }
    }
}
