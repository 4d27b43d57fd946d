/*
 * Sends a one-byte request to stop SDDE data and returns whether sending succeeded; no reply is
 * read.
 */
namespace lib5101NV035_evb.commands
{
    public class StopDataSDDE : Command
    {
        public StopDataSDDE(ICommunication io) : base(io)
        {
            var payload = new byte[1];
            payload[0] = (byte)Codes.stop_sdde_data;
            
            setPayload(payload);
        }

        public override dynamic execute()
        {
            return send();
        }
    }
}
