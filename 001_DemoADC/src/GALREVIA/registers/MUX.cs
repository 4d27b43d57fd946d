/*
 * Stages a register that exposes one one-bit output_mode at bit 15, clamped to 0 or 1. The
 * constructor fills all sixteen bits through a 0..15 field, setting bits 0 to 10 and leaving
 * output_mode at 0.
 */
using Demo_ADC.GALREVIA.Model.IO;

namespace Demo_ADC.GALREVIA.registers
{
    public class MUX : Register
    {
        private int ind;


        public int output_mode {
            get { return  get(_output_mode); }
            set {
                if (value > 1) { value = 1; }
                   
                
                    load(value, _output_mode);
                    notify("output_mode");
 
            }
        }



        Field _output_mode = new Field(15);


        public MUX(ICommunicator io) : base(Address.MUX, io) {
            this.load(0b111_1111_1111, new Field(0, 15));
        }
    }
}
