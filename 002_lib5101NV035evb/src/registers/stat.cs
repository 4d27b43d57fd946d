/*
 * Status register view with RDY at bit 7 and INIT at bit 0; its starting value 0x000081 has both
 * bits set before any Read.
 */
namespace lib5101NV035_evb.registers
{
    public class STAT : ReadRegister
    {
        public int RDY { get { return GetBits(_rdy); } set { SetBits(value, _rdy); } }
        public int INIT { get { return GetBits(_init); } set { SetBits(value, _init); } }

        private field _rdy = new field(7);
        private field _init = new field(0);

        public STAT(ICommunication _io) : base(Registers.COM, _io)
        {
            Data = 0x000081;
        }
    }
}
