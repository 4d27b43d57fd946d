/*
 * Maps named bit fields of register TRM3 onto properties that go through GetBits and SetBits.
 * Single-bit fields are built with 20 for REFO down to 16 for SDDE; ID is built with 8 and 15 and
 * TRES with 0 and 7. The setters of the two multi-bit fields ignore values above 0xFF, e.g. 0x100,
 * and leave the register as it was.
 */
namespace lib5101NV035_evb.registers.rw
{
    public class TRM3 : ReadWriteRegister
    {
        public int REFO { get { return GetBits(_refo); } set { SetBits(value, _refo); } }
        public int IRFO { get { return GetBits(_irfo); } set { SetBits(value, _irfo); } }
        public int CLKO { get { return GetBits(_cklo); } set { SetBits(value, _cklo); } }
        public int INTO { get { return GetBits(_into); } set { SetBits(value, _into); } }
        public int SDDE { get { return GetBits(_sdde); } set { SetBits(value, _sdde); } }
        public int ID   { get { return GetBits(_id); } set { if (value > 0xFF) return;  SetBits(value, _id); } }
        public int TRES { get { return GetBits(_tres); } set { if (value > 0xFF) return;  SetBits(value, _tres); } }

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
