
/*
 * Stages a clock-control register as five bit fields, each clamped in its setter to the largest
 * value its width holds before it is stored and announced.
 */
namespace Demo_ADC.GALREVIA.registers
{
    public class CLK_CTRL : Register
    {

        public byte clk_divider {
            get { return get(_clk_divider); }
            set {
                // Field 11..13 is three bits wide, so 7 is the top value; dco_delay at bits 1..5
                // likewise stops at 31.
                if (value > 7) value = 7;
                load(value, _clk_divider); 
                notify("clk_divider");
            }        
        }
        public byte invert_input {
            get { return get(_invert_input); }
            set 
            {
                if (value > 1) value = 1;
                load(value, _invert_input);
                notify("invert_input");
            }
        }
        public byte duty_cycle {
            get { return get(_duty_cycle); }
            set {
                if (value > 1) value = 1;
                load(value, _duty_cycle);
                notify("duty_cycle");
            }        
        }
        public byte dco_delay {
            get { return get(_dco_delay); }
            set {
                if (value > 31) value = 31;
                load(value, _dco_delay);
                notify("dco_delay");
            }        
        }
        public byte dco_polarity {
            get { return get(_dco_polarity); }
            set {
                if (value > 1) value = 1;
                load(value, _dco_polarity);
                notify("dco_polarity");
            }        
        }

        Field _clk_divider = new Field(11, 13), _invert_input = new Field(8), _duty_cycle = new Field(6), _dco_delay = new Field(1, 5), _dco_polarity = new Field(0);

        public CLK_CTRL(Model.IO.ICommunicator io) : base(Address.CLK_CTRL, io)
        {
            // Starts with every field at 0; the view model's DIV setter then stages divider 1.
            this.load(0);
        }
    }
}
