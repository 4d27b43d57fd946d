/*
 * Register addressed by a raw byte rather than by a Registers value, used for arbitrary reads and
 * writes; the two-argument constructor leaves Data at zero until Read fills it.
 */
namespace lib5101NV035_evb.registers {
    class customReg : Register, IReadable, IWritable
    {
        public customReg(byte address, int data, ICommunication _io) : base(address, _io)
        {
            Data = data;
        }

        public customReg(byte address, ICommunication _io) : base(address, _io) { }

        public bool Read(ADCNumber num)
        {
            return read(num);
        }

        public bool Write(ADCNumber num)
        {
            return write(num);
        }
    }
}
