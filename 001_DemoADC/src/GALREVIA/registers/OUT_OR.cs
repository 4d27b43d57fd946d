/*
 * Same flag layout as OUT_AND at address OUT_OR, starting cleared.
 */
namespace Demo_ADC.GALREVIA.registers
{
    public class OUT_OR : OUT_AND
    {
        public OUT_OR(Model.IO.ICommunicator io) : base(io)
        {
            address = Address.OUT_OR;
            load(0x0000);
        }
    }
}
