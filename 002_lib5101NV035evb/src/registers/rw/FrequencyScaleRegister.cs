/*
 * Wraps the read-write SCL register as two packed integer properties: OFFS_QX in the span 16–23
 * and FrequencyScaleQxVx in 0–15. Both are read and written through the base class's GetBits and
 * SetBits.
 */
namespace lib5101NV035_evb.registers.rw
{
    /// <summary>
    /// ADC SCALE register class
    /// </summary>
    public class FrequencyScaleRegister : ReadWriteRegister
    {
        private field
            _offs_qx = new field(16, 23),
            _fscl_qx_vx = new field(0, 15);

        public int OFFS_QX
        {
            get
            {
                return GetBits(_offs_qx);
            }
            set
            {
                // Values above 255 are dropped without an error, and the stored field keeps its
                // previous value.
                if (value > 255)
                    return;
                SetBits(value, _offs_qx);
            }
        }
        public int FrequencyScaleQxVx
        {
            get
            {
                return GetBits(_fscl_qx_vx);
            }
            set
            {
                // This setter rejects input in the same silent way, with a cap of 65535 for the
                // sixteen-position low span.
                if (value > 65535)
                    return;
                SetBits(value, _fscl_qx_vx);
            }
        }

        /// <summary>
        /// SCALE register initialization
        /// </summary>
        /// <param name="_io">port for communicated to ADC</param>
        public FrequencyScaleRegister(ICommunication _io) : base(Registers.SCL, _io) { }
    }
}
