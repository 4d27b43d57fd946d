
/*
 * Two registers that each hold a full 16-bit word: DATA1 starts at 0x5555, and DATA2 reuses its
 * constructor, then takes its own address and starting value.
 */
namespace Demo_ADC.GALREVIA.registers
{
    public class DATA1 : Register
    {
        public ushort data {
            get { return (ushort)get(); }
            set {
                load(value);
                notify("data"); 
            }
        }
        public DATA1(Model.IO.ICommunicator io) : base(Address.DATA1, io) {
            load(0x5555);
        }
    }

    public class DATA2 : DATA1
    {
        public DATA2(Model.IO.ICommunicator io) : base(io) {
            // The base constructor already ran with DATA1's address and pattern, so both are
            // replaced here.
            this.address = Address.DATA2;
            load(0xAAAA);
        }
    }
}
