/*
 * Sends the clock-source request with a divider and returns whether sending succeeded.
 */
namespace lib5101NV035_evb.commands
{
    public class ToggleClkSource : Command
    {
        public ToggleClkSource(ICommunication io, uint divider) : base(io)
        {
            var payload = new byte[2];
            payload[0] = (byte)Codes.toggle_clk_source;
            // Only the low byte is sent, so 300 goes out as 44.
            payload[1] = (byte)divider;
            setPayload(payload);
        }

        public override dynamic execute()
        {
            return send();
        }
    }
}
