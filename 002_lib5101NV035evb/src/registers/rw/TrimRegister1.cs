/*
 * Wraps the read-write TRM1 register as six packed fields: TUNE (22–23), RCTRIM (16–21), the
 * TimingA and TimingB flags (15 and 7), and IDACA_X and IDACB_X (8–14 and 0–6). Out-of-range TUNE
 * and RCTRIM values throw ArgumentException, but the two IDAC setters ignore them without an
 * error, so callers get different failure behaviour depending on the field. The constructor seeds
 * Data with a nonzero RCTRIM default.
 */
using System;

namespace lib5101NV035_evb.registers.rw
{
    /// <summary>
    /// ADC TRM1 register class
    /// </summary>
    public class TrimRegister1 : ReadWriteRegister
    {
        private field
            _tune = new field(22, 23),
            _rctrim = new field(16, 21),
            _ta_x = new field(15),
            _idaca_x = new field(8, 14),
            _tx_b = new field(7),
            _idacb_x = new field(0, 6);

        public int TUNE
        {
            get
            {
                return GetBits(_tune);
            }
            set
            {
                // TUNE spans two positions, so only 0–3 are accepted, and the exception message
                // names the field.
                if (value > 3)
                    throw new ArgumentException("TUNE");
                SetBits(value, _tune);
            }
        }
        public int RCTRIM
        {
            get
            {
                return GetBits(_rctrim);
            }
            set
            {
                // RCTRIM spans six positions, which caps it at 63.
                if (value > 63)
                    throw new ArgumentException("RCTRIM");
                SetBits(value, _rctrim);
            }
        }
        public int TimingA
        {
            get
            {
                return GetBits(_ta_x);
            }
            set
            {
                SetBits(value, _ta_x);
            }
        }
        public int IDACA_X
        {
            get
            {
                return GetBits(_idaca_x);
            }
            set
            {
                // Values above 127 return without changing anything, unlike TUNE and RCTRIM, which
                // throw.
                if (value > 127)
                    return;
                SetBits(value, _idaca_x);
            }
        }
        public int TimingB
        {
            get
            {
                return GetBits(_tx_b);
            }
            set
            {
                SetBits(value, _tx_b);
            }
        }
        public int IDACB_X
        {
            get
            {
                return GetBits(_idacb_x);
            }
            set
            {
                if (value > 127)
                    return;
                SetBits(value, _idacb_x);
            }
        }

        /// <summary>
        /// TRM1 register initialization
        /// </summary>
        /// <param name="_io">port for communicated to ADC</param>
        public TrimRegister1(ICommunication _io) : base(Registers.TRM1, _io)
        {
            // Only RCTRIM starts nonzero: 17 << 16 gives 0x110000, so RCTRIM reads back as 17
            // (binary 010001) and every other field reads 0 until it is set.
            this.Data = 0 |
                (0 << 22) | // TUNE   = 00
                (17 << 16) | // RCTRIM[5:0] = 010001
                (0 << 15) | // TA_A   = 0
                (0 << 8) | // IDACA_A[6:0] = 0000000
                (0 << 7) | // TA_B   = 0
                (0 << 0);// IDACB_A[6:0] = 0000000
        }
    }
}
