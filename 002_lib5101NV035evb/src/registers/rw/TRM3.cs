namespace lib5101NV035_evb.registers.rw
{
    /// <summary>
    /// Register at address 0xE: five single-bit flags in bits 20..16, ID in bits 15..8 and TRES in
    /// bits 7..0.
    /// </summary>
    public class TRM3 : RW
    {
        public int REFO { get { return get(_refo); } set { set(value, _refo); } }
        public int IRFO { get { return get(_irfo); } set { set(value, _irfo); } }
        public int CLKO { get { return get(_cklo); } set { set(value, _cklo); } }
        public int INTO { get { return get(_into); } set { set(value, _into); } }
        public int SDDE { get { return get(_sdde); } set { set(value, _sdde); } }
        /// <summary>
        /// Values above 0xFF are dropped silently, so the 8-bit field never spills into the bits
        /// above it; the old value is kept.
        /// </summary>
        public int ID   { get { return get(_id); } set { if (value > 0xFF) return;  set(value, _id); } }
        public int TRES { get { return get(_tres); } set { if (value > 0xFF) return;  set(value, _tres); } }

        private field _refo = new field(20);
        private field _irfo = new field(19);
        private field _cklo = new field(18);
        private field _into = new field(17);
        private field _sdde = new field(16);
        private field _id   = new field(8, 15);
        private field _tres = new field(0, 7);

        public TRM3(ICommunication _io) : base(Registers.TRM3, _io) { }
    }
}
