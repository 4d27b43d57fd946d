/*
 * Register map stored as byte values, matching the byte address parameter of
 * ICommunicator.WriteSPI and ReadSPI.
 */
namespace Demo_ADC.GALREVIA.registers
{
	public enum Address: byte
	{
        R_CNTRL = 0x01,
        MUX = 0x04,

        CORRECTION = 0x44,

        PWR_CTRL = 0x4A,
        BUF_CONTROL = 0x4B,
        OUT_AND  = 0x4C,
        OUT_OR = 0x4D,

        CLK_CTRL = 0x4E,

        DATA1 = 0x5A,
        DATA2 = 0x5B,

        /// <summary>
        /// These four registers have numeric names only.
        /// </summary>
        _53 = 0x53,
        _54 = 0x54,
        _55 = 0x55,
        _56 = 0x56,



    }
}
