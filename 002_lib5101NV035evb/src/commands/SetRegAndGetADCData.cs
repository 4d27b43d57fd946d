/*
 * Extends GetADCData with a 13-byte request that also carries a register address and a value to
 * write. The sample count is rounded and the reply is decoded exactly as in the base. After the
 * base payload, this constructor builds its own and passes it to setPayload last.
 */
namespace lib5101NV035_evb.commands
{
    public class SetRegAndGetADCData : GetADCData
    {
        public SetRegAndGetADCData(ICommunication io, uint wordsnum, WordLength wordlen, 
            ChNumber chnumber, ADCNumber adcnumber, uint addr, uint data) : base(io, wordsnum,  wordlen, chnumber, adcnumber)
        {
            var payload = new byte[13];
            payload[0] = (byte)Codes.set_reg_get_adc_data;
            payload[1] = (byte)(wordsnum >> 24);
            payload[2] = (byte)(wordsnum >> 16);
            payload[3] = (byte)(wordsnum >> 8);
            payload[4] = (byte)(wordsnum);

            if (wordsnum % words_in_packet > 0)
                wordsnum = wordsnum / words_in_packet * words_in_packet;
            this.wordsnum = wordsnum;
            // определение числа считываемых байт из полученного кол-ва слов
            bytesPerWord = 3; // 3 байта на слово
            bytesPerPacket = bytesPerWord * words_in_packet;
            payload[5] = (byte)wordlen;
            payload[6] = (byte)chnumber;
            payload[7] = (byte)adcnumber;
            // Only the low byte of addr is sent, while data follows in four bytes, high byte
            // first; e.g. data 0x01020304 fills bytes 9 to 12 with 1, 2, 3, 4.
            payload[8] = (byte)addr;
            payload[9] = (byte)(data >> 24);
            payload[10] = (byte)(data >> 16);
            payload[11] = (byte)(data >> 8);
            payload[12] = (byte)(data);

            setPayload(payload);
        }
    }
}
