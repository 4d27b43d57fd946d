/*
 * Wraps the read-write TRM2 register as BGTRIM in 16–23 and BGGAIN_Q_V in 0–15. Each is accessed
 * through GetBits and SetBits, with an upper-bound check that fails without an error.
 */
namespace lib5101NV035_evb.registers.rw
{
    /// <summary>
    /// ADC TRM2 register class
    /// </summary>
    public class TrimRegister2 : ReadWriteRegister
    {
        private field
            _bgtrim = new field(16, 23),
            _bggain_q_v = new field(0, 15);

        public int BGTRIM
        {
            get
            {
                return GetBits(_bgtrim);
            }
            set
            {
                // Above 255 the setter returns without touching the field, and no exception is
                // raised.
                if (value > 255)
                    return;
                SetBits(value, _bgtrim);
            }
        }
        public int BGGAIN_Q_V
        {
            get
            {
                return GetBits(_bggain_q_v);
            }
            set
            {
                // The upper limit of 65535 matches the sixteen-position span 0–15.
                if (value > 65535)
                    return;
                SetBits(value, _bggain_q_v);
            }
        }

        /// <summary>
        /// TRM2 register initialization
        /// </summary>
        /// <param name="_io">port for communicated to ADC</param>
        public TrimRegister2(ICommunication _io) : base(Registers.TRM2, _io) { }
    }
}
