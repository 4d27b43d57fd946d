/*
 * Write-only COM register with WEN at bit 7, RNW at bit 6 and a 4-bit RA field at bits 2 to 5; RA
 * values above 15 are ignored. ToString always labels it COM instead of using Name.
 */
namespace lib5101NV035_evb.registers.w
{
    public class CommunicationRegister : WriteRegister
    {
        public int WEN { get { return GetBits(_wen); } set { SetBits(value, _wen); } }
        public int RNW { get { return GetBits(_rnw); } set { SetBits(value, _rnw); } }
        public int RA { get { return GetBits(_ra); } set { if (value > 15) return; SetBits(value, _ra); } }

        private field _wen = new field(7);
        private field _rnw = new field(6);
        private field _ra = new field(2, 5);

        public CommunicationRegister(ICommunication _io) : base(Registers.COM, _io)
        {
            Data = 0x000000;
        }

        public override string ToString()
        {
            return string.Format("{0} 0x{1} ({2})", "COM", Data.ToString("X6"), System.Convert.ToString(Data, 2).PadLeft(24, '0'));
        }
    }
}
