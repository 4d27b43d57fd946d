/*
 * Base for converter registers: holds the 16-bit word in Data, lets subclasses read and write bit
 * fields inside it, and mirrors each load into the SData text. read and write move the whole word
 * over the communicator by register address, and only while IsSelected is true.
 */
using System;

using Demo_ADC.Common.MVVM.ViewModels;
using Demo_ADC.GALREVIA.Model.IO;

namespace Demo_ADC.GALREVIA.registers
{
    public abstract class Register : BaseVM
    {
        private ICommunicator io;

        /// <summary>
        /// The protected setter lets a subclass such as OUT_OR change the address after the base
        /// constructor has run.
        /// </summary>
        public Address address { get; protected set; }

        private ushort data;
        public UInt16 Data
        {
            get => data;
            set
            {
                data = value;
                notify();
            }
        }

        private bool isSelected = false;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                notify();
            }
        }

        private string sdata;
        public string SData
        {
            get => sdata;
            set
            {
                sdata = value;
                notify();
            }
        }

        public Register(Address address, ICommunicator io)
        {
            this.address = address;
            this.io = io;
        }

        public Register(Address address)
        {
            this.address = address;
        }

        /// <summary>
        /// Builds a mask of the field's width shifted to lobit; for bits 5-6 the mask is 0x60, and
        /// Data 0x61C8 reads as 2. The full 0-15 field comes back as a signed Int16, so words above
        /// 0x7FFF turn negative.
        /// </summary>
        private Int16 readField(Field f)
        {
            Int16 mask = 0;
            for (int i = 0, len = (f.hibit - f.lobit + 1); i < len; i++)
            {
                mask |= (Int16)(1 << i);
            }
            mask <<= f.lobit;

            return (Int16)((Data & mask) >> f.lobit);
        }

        /// <summary>
        /// Clears the field's bits, then ORs in the value cut to the field width; loading 1 into
        /// bits 5-6 of 0x61C8 gives 0x61A8.
        /// </summary>
        private void loadField(Int16 value, Field f)
        {
            UInt16 mask = 0;
            for (int i = 0, len = (f.hibit - f.lobit + 1); i < len; i++)
            {
                mask |= (UInt16)(1 << i);
            }

            UInt16 shv = ((UInt16)((UInt16)(value & mask) << f.lobit));
            Data = (UInt16)((Data & ~(UInt16)(mask << f.lobit)) | shv);
        }

        private void loadField(Boolean value, Field f)
        {
            Int16 bit = value == true ? (Int16)1 : (Int16)0;
            loadField(bit, f);
        }

        protected void load(int value, Field f)
        {
            loadField((Int16)value, f);
            SData = ToString();
        }

        protected void load(int value)
        {
            loadField((Int16)value, new Field(0, 15));
            SData = ToString();
        }

        protected byte get(Field f) => (byte)readField(f);

        protected Int16 get()
        {
            return readField(new Field(0, 15));
        }

        /// <summary>
        /// Does nothing unless the register is selected. With no communicator, Data keeps its
        /// value, as write() sends nothing.
        /// </summary>
        public void read()
        {
            if (IsSelected == true)
            {
                ushort? result = io?.ReadSPI((byte)address);
                Data = result ?? Data;
                SData = ToString();
                notify(null);
            }
        }

        public void write()
        {
            if (IsSelected == true)
            {
                io?.WriteSPI((byte)address, Data);
            }
        }

        /// <summary>
        /// Data 0x61C8 prints as "0b01100001 11001000 (0x61C8)".
        /// </summary>
        public override string ToString()
        {
            return $"0b{Convert.ToString(Data >> 8, 2).PadLeft(8, '0')} {Convert.ToString((byte)Data, 2).PadLeft(8, '0')} (0x{Data.ToString("X4")})";
        }

    }
}
