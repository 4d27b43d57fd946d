/*
 * Maps control fields of R_CNTRL onto bits of Data: data_sync_mode at bit 10, vref_select at 7-8,
 * ofd at 5-6, od_load at 3-4, out_mode at 2 and o_conf at 1. One-bit setters clamp to 1 and
 * two-bit setters to 3 before load; the ofd getter also prints the value.
 */
using System;

using Demo_ADC.GALREVIA.Model.IO;

namespace Demo_ADC.GALREVIA.registers
{
    // Регистр 01
    public class R_CNTRL : Register
    {
        private Field _data_sync_mode = new Field(10);
        public int data_sync_mode
        {
            get => get(_data_sync_mode);
            set
            {
                if (value > 1) value = 1;
                load(value, _data_sync_mode);
                notify();
            }
        }
        private Field _vref_select = new Field(7, 8);
        public int vref_select
        {
            get => get(_vref_select);
            set
            {
                if (value > 3) value = 3;
                load(value, _vref_select);
                notify();
            }
        }
        private Field _ofd = new Field(5, 6);
        public int ofd
        {
            get 
            { 
                byte ofdval = get(_ofd);
                Console.WriteLine(ofdval);
                return ofdval;
            }
            set
            {
                // Only values above 3 are clamped; a negative value is cut to the field width by
                // load, so -1 stores 3.
                if (value > 3) value = 3;
                load(value, _ofd);
                notify();
            }
        }
        private Field _od_load = new Field(3, 4);
        public int od_load
        {
            get => get(_od_load);
            set
            {
                if (value > 3) value = 3;
                load(value, _od_load);
                notify();
            }
        }
        private Field _out_mode = new Field(2);
        public int out_mode
        {
            get => get(_out_mode);
            set
            {
                if (value > 1) value = 1;
                load(value, _out_mode);
                notify();
            }
        }
        private Field _o_conf = new Field(1);
        public int o_conf
        {
            get => get(_o_conf);
            set
            {
                if (value > 1) value = 1;
                load(value, _o_conf);
                notify();
            }
        }

        /// <summary>
        /// 0x61C8, the same word Open sends to R_CNTRL, gives vref_select 3, ofd 2, od_load 1 and
        /// the one-bit fields 0.
        /// </summary>
        public R_CNTRL(ICommunicator io) : base(Address.R_CNTRL, io) { load(0x61C8, new Field(0, 15)); }
    }
}
