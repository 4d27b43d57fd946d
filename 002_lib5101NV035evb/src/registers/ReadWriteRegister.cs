/*
 * Register with public Read and Write; Write is virtual so that a subclass can change what is
 * sent.
 */
namespace lib5101NV035_evb.registers
{
    public class ReadWriteRegister : Register, IReadable, IWritable
    {
        public ReadWriteRegister(Registers address, ICommunication _io) : base(address, _io) { }

        public bool Read(ADCNumber num)
        {
            return read(num);
        }

        public virtual bool Write(ADCNumber num)
        {
            return write(num);
        }
    }
}
