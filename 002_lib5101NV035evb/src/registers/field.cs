/*
 * Holds an inclusive bit range from lobit to hibit; the one-argument form describes a single bit.
 */
namespace lib5101NV035_evb.registers
{
    public class field
    {
        public int lobit { get; private set; }
        public int hibit { get; private set; }

        public field(int lobit, int hibit)
        {
            this.lobit = lobit;
            this.hibit = hibit;
        }

        public field(int fb) : this(fb, fb) { }
    }
}
