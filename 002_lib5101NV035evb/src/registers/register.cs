/*
 * Base for chip registers. It holds an address and an int value, builds read and write frames
 * addressed to the chip through Transaction, and lets subclasses map named bit fields onto the
 * value. Data changes raise PropertyChanged with a null name, so bound bit-field properties
 * refresh as well; OnRead and OnWrite fire only after a successful exchange.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace lib5101NV035_evb.registers
{
    public abstract class Register : Transaction, INotifyPropertyChanged
    {
        public event Action<Register> OnWrite;
        public event Action<Register> OnRead;

        private bool chkd;
        public bool IsChecked {
            get { return chkd; }
            set { chkd = value; notify(); } }
        public string Name { get; set; }

        private byte address;
        public byte Address {
            get { return address; }
            set { address = value; notify(); } }

        private int data;
        public int Data {
            get { return data; }
            protected set { data = value; notify(null); } }

        /// <summary>
        /// Uses the Transaction constructor that builds no frame; write and read set the mode and
        /// the payload before each send.
        /// </summary>
        public Register(Registers address, ICommunication _io): base(_io, Destination.Ic)
        {
            Name = address.ToString();
            Address = (byte)address;
            Data = 0x000000;
        }

        public Register(byte address, ICommunication _io) : base(_io, Destination.Ic)
        {
            Name = address.ToString();
            Address = address;
            Data = 0x000000;
        }

        /// <summary>
        /// Negative values become 0, and values wider than the field are cut to its width. For
        /// field 21..23 and value 5: the mask is 0b111, 5 &lt;&lt; 21 = 0xA00000, and bits 21 to 23
        /// are cleared and then set. It writes the backing field directly, so no PropertyChanged is
        /// raised.
        /// </summary>
        protected void SetBits(int value, field f)
        {
            if (value < 0)
                value = 0;

            int mask = 0;
            for (int i = 0; i < f.hibit - f.lobit + 1; i++)
            {
                mask |= (1 << i);
            }
            int val = value & mask;
            val = val << f.lobit;
            data = data & (~(mask << f.lobit)) | val;
        }
        /// <summary>
        /// For field 8..11 and Data 0xA00: the mask becomes 0xF00, and the result is (0xA00 &amp;
        /// 0xF00) &gt;&gt; 8 = 10.
        /// </summary>
        protected int GetBits(field f)
        {
            int mask = 0;
            int len = (f.hibit - f.lobit + 1);
            for (int i = 0; i < len; i++)
            {
                mask |= (1 << i);
            }
            mask = mask << f.lobit;
            return (data & mask) >> f.lobit;
        }

        /// <summary>
        /// The payload is the chip number, the address, a zero byte, and then Data's low 24 bits
        /// high byte first; so Data 0x123456 sends 12 34 56 after the zero byte.
        /// </summary>
        protected bool write(ADCNumber num)
        {
            setMode(Mode.Write);
            byte[] buf = new byte[6];
            buf[0] = (byte)num;
            buf[1] = Address;
            buf[2] = 0x00;
            buf[3] = (byte)(Data >> 16);
            buf[4] = (byte)(Data >> 8);
            buf[5] = (byte)(Data);
            setPayload(buf);
            var res = send();
            if (res)
                OnWrite?.Invoke(this);
            return res;
        }
        /// <summary>
        /// Sends the chip number and the address, then waits up to 100 ms for a 6-byte reply that
        /// must echo both; its last four bytes form Data, high byte first. A mismatch, a timeout or
        /// a bad frame returns false and leaves Data unchanged.
        /// </summary>
        protected bool read(ADCNumber num)
        {
            setMode(Mode.Read);
            byte[] tx = new byte[2];
            tx[0] = (byte)num;
            tx[1] = Address;
            setPayload(tx);
            var res = send();
            if (res)
            {
                try
                {
                    byte[] rx = receive(6, 100);
                    byte rxn = rx[0];
                    byte rxa = rx[1];
                    var rxd = (rx[2] << 24) | (rx[3] << 16) | (rx[4] << 8) | (rx[5]);
                    if (rxn == (byte)num && rxa == Address)
                    {
                        Data = rxd;
                        OnRead?.Invoke(this);
                    }
                    else res = false;
                }
                catch
                {
                    res = false;
                }
            }

            return res;
        }

        public override string ToString()
        {
            return string.Format("{0} 0x{1} ({2})", Name, Data.ToString("X6"), Convert.ToString(Data, 2).PadLeft(24, '0'));
        }

        /// <summary>
        /// ///////////////////////////////////////////// notify property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void notify([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
