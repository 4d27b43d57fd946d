/*
 * Sends a one-byte reset request and returns whether the send succeeded; the ADC number passed in
 * is not placed in the payload.
 */
#region объявление классов Command для различных типов взаимодействия с АЦП
namespace lib5101NV035_evb.commands
{
    /// <summary>
    /// команда сброса
    /// </summary>
    public class ResetADC : Command
    {
        public ResetADC(ICommunication io, ADCNumber num) : base(io)
        {
            var payload = new byte[1];
            payload[0] = (byte)Codes.reset_adc;
            setPayload(payload);
        }

        public override dynamic execute()
        {
            return send();
        }
    }
}
#endregion
