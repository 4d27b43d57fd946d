/*
 * Wraps the read-write TEST register as a channel select in 4–7 and the flags TSTE, PROG and ATPG
 * at positions 2, 1 and 0, all accessed through GetBits and SetBits. Writes go through an override
 * that forces a fixed pattern into Data before calling the base Write.
 */
namespace lib5101NV035_evb.registers.rw
{
    /// <summary>
    /// ADC TEST register class
    /// </summary>
    public class TEST : ReadWriteRegister
    {
        private field
            _tchs = new field(4, 7),
            _tste = new field(2),
            _prog = new field(1),
            _atpg = new field(0);

        public int ChannelSelect
        {
            get
            {
                return GetBits(_tchs);
            }
            set
            {
                // Channel numbers above 15 are ignored without raising an error.
                if (value > 15)
                    return;
                SetBits(value, _tchs);
            }
        }
        public int TSTE
        {
            get
            {
                return GetBits(_tste);
            }
            set
            {
                SetBits(value, _tste);
            }
        }
        public int PROG
        {
            get
            {
                return GetBits(_prog);
            }
            set
            {
                SetBits(value, _prog);
            }
        }
        public int ATPG
        {
            get
            {
                return GetBits(_atpg);
            }
            set
            {
                SetBits(value, _atpg);
            }
        }

        public override bool Write(ADCNumber num)
        {
            // The OR only sets bits, so the pattern stays in Data after the call, and repeated
            // writes leave Data the same.
            Data |= 0xCAF300;
            return base.Write(num);
        }

        /// <summary>
        /// TEST register initialization
        /// </summary>
        /// <param name="_io">port for communicated to ADC</param>
        public TEST(ICommunication _io) : base(Registers.TEST, _io) { }
    }
}
