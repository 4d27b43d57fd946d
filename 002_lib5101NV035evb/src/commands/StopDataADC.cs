/*
 * Sends a one-byte request to stop ADC data and returns whether sending succeeded; no reply is
 * read.
 */
namespace lib5101NV035_evb.commands
{
    public class StopDataADC : Command
    {
        public StopDataADC(ICommunication io) : base(io)
        {
            var payload = new byte[1];
            payload[0] = (byte)Codes.stop_data_adc;
            setPayload(payload);
        }

        public override dynamic execute()
        {
            return send();
        }
    }
}
