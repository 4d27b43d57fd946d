
/*
 * Stages a register whose whole value is one signed zero offset, clamped to -32768..32767 so it
 * fits 16 bits; it starts at 0.
 */
namespace Demo_ADC.GALREVIA.registers
{
    public class CORRECTION : Register
{

        public int zero_offset {
            get { return get(); }
            set {
                if (value > 32767) value = 32767;
                if (value < -32768) value = -32768;
                load(value);
                notify("zero_offset");
            }        
        }

        public CORRECTION(Model.IO.ICommunicator io) : base(Address.CORRECTION, io) {
            this.load(0);

        }
    }
}
