/*
 * Register that offers only a public Read, passing the chip number on to Register.read.
 */
namespace lib5101NV035_evb.registers
{
    public abstract class ReadRegister : Register, IReadable
    {
        public ReadRegister(Registers address, ICommunication _io) : base(address, _io) { }

        public bool Read(ADCNumber num)
        {
            return read(num);
        }
    }
}
