/*
 * Requests a block of SDDE sample bytes and returns the raw reply. The constructor packs a command
 * code, the byte count high byte first, a clock byte, the channel and the ADC number into 8 bytes.
 * execute sends the request, then receives the whole reply in one call that watches the
 * cancellation token.
 */
using System;
using System.Threading;

namespace lib5101NV035_evb.commands
{
    public class GetSDDEData : Command
    {
        uint bytesnum;
        CancellationToken ct;
        public GetSDDEData(ICommunication io, uint bytesnum, uint clk, ChNumber chnumber, 
            ADCNumber adcnumber, CancellationToken _ct) : this(io, bytesnum, clk, chnumber, adcnumber)
        {
            ct = _ct;
        }
        public GetSDDEData(ICommunication io, uint bytesnum, uint clk, ChNumber chnumber, 
            ADCNumber adcnumber) : base(io)
        {
            var payload = new byte[8];
            payload[0] = (byte)Codes.get_sdde_data;
            payload[1] = (byte)(bytesnum >> 24);
            payload[2] = (byte)(bytesnum >> 16);
            payload[3] = (byte)(bytesnum >> 8);
            payload[4] = (byte)(bytesnum);
            this.bytesnum = bytesnum;
            // Only the low byte of clk is sent; 300 goes out as 44.
            payload[5] = (byte)clk;
            payload[6] = (byte)chnumber;
            payload[7] = (byte)adcnumber;

            setPayload(payload);
        }

        public override dynamic execute()
        {
            byte[] res = new byte[0];
            if (send())
            {
                try
                {
                    // Asks for five bytes more than requested, and the returned array keeps them,
                    // so a request for 1000 yields 1005 bytes.
                    res = receive((int)bytesnum + 5, ct);
                }
                catch (OperationCanceledException ex)
                {
                    throw ex;
                }
                catch (Exception)
                {
                }
            }
            // Stays empty when sending fails or receiving throws anything other than cancellation.
            return res;
        }
    }
}
