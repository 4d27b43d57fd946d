/*
 * Models a 16-bit register of one-bit output flags, one per bit from 15 down to 0, each exposed as
 * a byte property whose name number runs two below its bit: d13 uses Field(15) and dminus2 uses
 * Field(0). Every setter clamps values above 1 to 1, writes the bit into Data through load and
 * raises notify; getters read the bit back. The constructor starts with all sixteen bits set.
 */
namespace Demo_ADC.GALREVIA.registers
{
    // Регистр 76
    public class OUT_AND : Register
    {
        // Выход 13(reserve)
        private Field _d13 = new Field(15);
        /// <summary>
        /// Setting d13 to 5 stores 1; setting it to 0 clears only bit 15, so 0xFFFF becomes 0x7FFF
        /// and the other bits stay as they are.
        /// </summary>
        public byte d13
        {
            get => get(_d13);
            set { if (value > 1) value = 1; load(value, _d13); notify(); }
        }
        // Выход 12(DRDY)
        private Field _d12 = new Field(14);
        public byte d12
        {
            get => get(_d12);
            set { if (value > 1) value = 1; load(value, _d12); notify(); }
        }
        // Выход 11(LD)
        private Field _d11 = new Field(13);
        public byte d11
        {
            get => get(_d11);
            set { if (value > 1) value = 1; load(value, _d11); notify(); }
        }
        // Выход 10(DCLK)
        private Field _d10 = new Field(12);
        public byte d10
        {
            get => get(_d10);
            set { if (value > 1) value = 1; load(value, _d10); notify(); }
        }
        // Выход 9(DCLK2)
        private Field _d9 = new Field(11);
        public byte d9
        {
            get => get(_d9);
            set { if (value > 1) value = 1; load(value, _d9); notify(); }
        }
        // Выход 8(ENCODE)
        private Field _d8 = new Field(10);
        public byte d8
        {
            get => get(_d8);
            set { if (value > 1) value = 1; load(value, _d8); notify(); }
        }
        // Выход 7(ENCODE2)
        private Field _d7 = new Field(9);
        public byte d7
        {
            get => get(_d7);
            set { if (value > 1) value = 1; load(value, _d7); notify(); }
        }
        // Выход 6(EXT_TRIG)
        private Field _d6 = new Field(8);
        public byte d6
        {
            get => get(_d6);
            set { if (value > 1) value = 1; load(value, _d6); notify(); }
        }
        // Выход 5(BIST_STATUS)
        private Field _d5 = new Field(7);
        public byte d5
        {
            get => get(_d5);
            set { if (value > 1) value = 1; load(value, _d5); notify(); }
        }
        // Выход 4(OR_BIT)
        private Field _d4 = new Field(6);
        public byte d4
        {
            get => get(_d4);
            set { if (value > 1) value = 1; load(value, _d4); notify(); }
        }
        // Выход 3(OFC)
        private Field _d3 = new Field(5);
        public byte d3
        {
            get => get(_d3);
            set { if (value > 1) value = 1; load(value, _d3); notify(); }
        }
        // Выход 2(OFC2)
        private Field _d2 = new Field(4);
        public byte d2
        {
            get => get(_d2);
            set { if (value > 1) value = 1; load(value, _d2); notify(); }
        }
        // Выход 1(VCC_FV)
        private Field _d1 = new Field(3);
        public byte d1
        {
            get => get(_d1);
            set { if (value > 1) value = 1; load(value, _d1); notify(); }
        }
        // Выход 0(D0)
        private Field _d0 = new Field(2);
        public byte d0
        {
            get => get(_d0);
            set { if (value > 1) value = 1; load(value, _d0); notify(); }
        }
        // Выход -1(D-1)
        private Field _dminus1 = new Field(1);
        /// <summary>
        /// The two lowest flags carry outputs -1 and -2 and occupy bits 1 and 0.
        /// </summary>
        public byte dminus1
        {
            get => get(_dminus1);
            set { if (value > 1) value = 1; load(value, _dminus1); notify(); }
        }
        // Выход -2(D-2)
        private Field _dminus2 = new Field(0);
        public byte dminus2
        {
            get => get(_dminus2);
            set { if (value > 1) value = 1; load(value, _dminus2); notify(); }
        }

        /// <summary>
        /// The base receives only the address and communicator; Data is filled here, and OUT_OR
        /// runs this constructor before replacing both address and value.
        /// </summary>
        public OUT_AND(Model.IO.ICommunicator io) : base(Address.OUT_AND, io)
        {
            load((int)0xFFFF);
        }
    }
}
