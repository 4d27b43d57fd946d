/*
 * Exposes the two-bit power_mode at bits 0 and 1 of PWR_CTRL, clamped to 3; both constructors
 * start from 0xFC, which is mode 0.
 */
using System;

namespace Demo_ADC.GALREVIA.registers
{
    // Регистр 74
    public class PWR_CTRL : Register
    {
        private Field _power_mode = new Field(0, 1);
        public byte power_mode
        {
            get => get(_power_mode);
            set
            {
                if (value > 3) value = 3;
                load(value, _power_mode);
                notify();
                Console.WriteLine(value);

            }
        }


        public PWR_CTRL() : base(Address.PWR_CTRL) { load(0xFC); }
        public PWR_CTRL(Model.IO.ICommunicator io) : base(Address.PWR_CTRL, io) { load(0xFC); }
    }
}
