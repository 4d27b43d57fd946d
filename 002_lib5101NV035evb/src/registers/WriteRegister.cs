/*
 * Register that offers only a public Write, passing the chip number on to Register.write.
 */
namespace lib5101NV035_evb.registers
{
    public abstract class WriteRegister : Register, IWritable
    {
        public WriteRegister(Registers address, ICommunication _io) : base(address, _io) { }

        public bool Write(ADCNumber num)
        {
            return write(num);
        }
    }
}
