/*
 * Read-only data registers DAT1 to DAT8, which differ only in the address passed down; DATA
 * exposes bits 0 through 24 of Data.
 */
namespace lib5101NV035_evb.registers.r
{
    public class BaseDAT : ReadRegister
    {
        /// <summary>
        /// The DATA setter changes only the local value, since these registers have no Write; Read
        /// replaces that value with the one returned by the chip.
        /// </summary>
        public int DATA { get { return GetBits(_dat); } set { SetBits(value, _dat); } }
        private field _dat = new field(0, 24);
        /// <summary>
        /// Takes the address as a parameter so that each subclass only has to name its own.
        /// </summary>
        public BaseDAT(Registers address, ICommunication _io) : base(address, _io) { }
    }

    public class DAT1 : BaseDAT
    {
        public DAT1(ICommunication _io) : base(Registers.DAT1, _io) { }
    }
    public class DAT2 : BaseDAT
    {
        public DAT2(ICommunication _io) : base(Registers.DAT2, _io) { }
    }
    public class DAT3 : BaseDAT
    {
        public DAT3(ICommunication _io) : base(Registers.DAT3, _io) { }
    }
    public class DAT4 : BaseDAT
    {
        public DAT4(ICommunication _io) : base(Registers.DAT4, _io) { }
    }
    public class DAT5 : BaseDAT
    {
        public DAT5(ICommunication _io) : base(Registers.DAT5, _io) { }
    }
    public class DAT6 : BaseDAT
    {
        public DAT6(ICommunication _io) : base(Registers.DAT6, _io) { }
    }
    public class DAT7 : BaseDAT
    {
        public DAT7(ICommunication _io) : base(Registers.DAT7, _io) { }
    }
    public class DAT8 : BaseDAT
    {
        public DAT8(ICommunication _io) : base(Registers.DAT8, _io) { }
    }
}
