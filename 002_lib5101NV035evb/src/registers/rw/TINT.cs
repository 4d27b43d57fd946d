namespace lib5101NV035_evb.registers.rw
{
    /// <summary>
    /// ADC TINT register class
    /// </summary>
    public class TINT : ReadWriteRegister
    {
        public int _TINT
        {
            get
            {
                return GetBits(_tint);
            }
            set
            {
                // This is the only setter here that also rejects negatives. 0xFFFFFF is the
                // largest value that fits in 24 bits.
                if (value < 0 || value > 0xFFFFFF)
                    return;
                SetBits(value, _tint);
            }
        }
        private field
            _tint = new field(0, 23);

        /// <summary>
        /// TINT register initialization
        /// </summary>
        /// <param name="_io">port for communicated to ADC</param>
        public TINT(ICommunication _io) : base(Registers.TINT, _io) { }
    }
}
