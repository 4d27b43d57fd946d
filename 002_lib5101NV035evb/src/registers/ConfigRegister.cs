/*
 * Exposes the CFG register as named bit fields over the 24-bit Data value. Setting a property
 * changes only the local copy, and Write must be called to send it. For example, FS = 3 and CHD =
 * 0x0F give Data 0x00030F.
 */
namespace lib5101NV035_evb.registers
{
    public class ConfigRegister : ReadWriteRegister
    {
        /// <summary>
        /// The RANGE, MDS, FS and CHD setters silently ignore values above their field width; the
        /// one-bit setters keep only the low bit, so 2 becomes 0, and negative values become 0.
        /// </summary>
        public int RANGE { get { return GetBits(_range); } set { if (value > 7) return; SetBits(value, _range); } }
        public int Format10 { get { return GetBits(_10frmt); } set { SetBits(value, _10frmt); } }
        public int CLK4 { get { return GetBits(_clk4); } set { SetBits(value, _clk4); } }
        public int CONV { get { return GetBits(_conv); } set { SetBits(value, _conv); } }
        public int REFS { get { return GetBits(_refs); } set { SetBits(value, _refs); } }
        public int CLKS { get { return GetBits(_clks); } set { SetBits(value, _clks); } }
        public int MDS { get { return GetBits(_mds); } set { if (value > 7) return; SetBits(value, _mds); } }
        public int TEST { get { return GetBits(_test); } set { SetBits(value, _test); } }
        public int FS { get { return GetBits(_fs); } set { if (value > 15) return; SetBits(value, _fs); } }
        public int CHD { get { return GetBits(_chd); } set { if (value > 255) return; SetBits(value, _chd); } }

        private field _range = new field(21, 23);
        private field _10frmt = new field(20);
        private field _clk4 = new field(19);
        private field _conv = new field(18);
        private field _refs = new field(17);
        private field _clks = new field(16);
        private field _mds = new field(13, 15);
        private field _test = new field(12);
        private field _fs = new field(8, 11);
        private field _chd = new field(0, 7);

        /// <summary>
        /// Starts at zero, not at a value read from the chip.
        /// </summary>
        public ConfigRegister(ICommunication _io) : base(Registers.CFG, _io)
        {
            Data = 0x000000;
        }
    }
}
