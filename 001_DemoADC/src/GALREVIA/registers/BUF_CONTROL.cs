

/*
 * Stages a register of twelve one-bit enable flags at bits 11 down to 0. Each setter forces any
 * value above 1 to 1, stores it into its bit and raises change notification. Nothing here reaches
 * the device; the staged value is sent when the owner calls write on the register.
 */
namespace Demo_ADC.GALREVIA.registers
{
    public class BUF_CONTROL : Register
    {   
        public byte en_dnc
        {
            get { return get(_en_dnc); }
            set
            {
                // Any nonzero input, such as 5, stores 1 and 0 stays 0; every setter below follows
                // the same rule.
                if (value > 1) value = 1;
                load(value, _en_dnc);
                notify("en_dnc");
            }
        }
        public byte en_or
        {
            get { return get(_en_or); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_or);
                notify("en_or");
            }
        }
        public byte en_dcn
        {
            get { return get(_en_dcn); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_dcn);
                notify("en_dcn");
            }
        }
        public byte en_dco
        {
            get { return get(_en_dco); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_dco);
                notify("en_dco");
            }
        }
        public byte en_d12_13
        {
            get { return get(_en_d12_13); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_d12_13);
                notify("en_d12_13");
            }
        }
        public byte en_d10_11
        {
            get { return get(_en_d10_11); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_d10_11);
                notify("en_d10_11");
            }
        }
        public byte en_d8_9
        {
            get { return get(_en_d8_9); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_d8_9);
                notify("en_d8_9");
            }
        }
        public byte en_d6_7
        {
            get { return get(_en_d6_7); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_d6_7);
                notify("en_d6_7");
            }
        }
        public byte en_d4_5
        {
            get { return get(_en_d4_5); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_d4_5);
                notify("en_d4_5");
            }
        }
        public byte en_d2_3
        {
            get { return get(_en_d2_3); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_d2_3);
                notify("en_d2_3");
            }
        }
        public byte en_d0_1
        {
            get { return get(_en_d0_1); }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_d0_1);
                notify("en_d0_1");
            }
        }
        public byte en_d_minus1_2
        {
            get
            {
                return get(_en_d_minus1_2);
            
            }
            set
            {
                if (value > 1) value = 1;
                load(value, _en_d_minus1_2);
                notify("en_d_minus1_2");
            }
        }

        /// <summary>
        /// Bit map: en_dnc 11, en_or 10, en_dcn 9, en_dco 8, then the data-pair flags from
        /// en_d12_13 at bit 7 down to en_d_minus1_2 at bit 0; each Field spans a single bit.
        /// </summary>
        Field _en_dnc = new Field(11), _en_or = new Field(10), _en_dcn = new Field(9), _en_dco = new Field(8),
              _en_d12_13 = new Field(7), _en_d10_11 = new Field(6), _en_d8_9 = new Field(5), _en_d6_7 = new Field(4),
              _en_d4_5 = new Field(3), _en_d2_3 = new Field(2), _en_d0_1 = new Field(1), _en_d_minus1_2 = new Field(0);


        public BUF_CONTROL(Model.IO.ICommunicator io) 
            : base(Address.BUF_CONTROL, io)
        {
            // Loads the whole value at once: 0b11_1111_1111_1111 sets bits 0 to 13, so all twelve
            // flags start at 1 and bits 12 and 13, which no property exposes, are set too.
            load(0b11_1111_1111_1111);
        }
    }
}
