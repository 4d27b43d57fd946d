/*
 * Describes a register bit field as an inclusive range from lobit to hibit; the one-argument
 * constructor makes a single-bit field with both ends equal.
 */
using Demo_ADC.GALREVIA.Model.IO;

namespace Demo_ADC.GALREVIA.registers
{
    public class Field
    {

        public int lobit {
            get;
            private set;
        }
        public int hibit { 
            get;
            private set;
        }

        public Field(int lobit, int hibit){
            this.lobit = lobit;
            this.hibit = hibit;
        }
        public Field(int fb) : this(fb, fb) { }

    }
}
