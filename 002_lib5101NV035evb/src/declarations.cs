/*
 * Declares the ADC module numbers 1 and 2 and the read/write interfaces for registers. It also
 * gives the register addresses, where COM and STAT share address 0 and the rest run from 0x1 (CFG)
 * to 0xF (SCL).
 */
namespace lib5101NV035_evb
{
    public enum ADCNumber : byte { _1 = 1, _2 }
}
namespace lib5101NV035_evb.registers
{
    public interface IReadable
    {
        bool Read(ADCNumber num);
    }
    public interface IWritable
    {
        bool Write(ADCNumber num);
    }
    public enum Registers : byte
    {
        COM = 0x0,
        STAT = 0x0,
        CFG = 0x1,
        DAT1 = 0x2,
        DAT2 = 0x3,
        DAT3 = 0x4,
        DAT4 = 0x5,
        DAT5 = 0x6,
        DAT6 = 0x7,
        DAT7 = 0x8,
        DAT8 = 0x9,
        TINT = 0xA,
        TEST = 0xB,
        TRM1 = 0xC,
        TRM2 = 0xD,
        TRM3 = 0xE,
        SCL = 0xF,
    }
}
