/*
 * Byte codes for clock source, sample word length and channel number used in command payloads.
 */
namespace lib5101NV035_evb.commands
{
    public enum ClkCource : byte { extrnl = 0, intrnl = 1 }
    public enum WordLength : byte { _24bit = 0, _16bit = 1 }
    public enum ChNumber : byte { _1 = 1, _2 = 2, _3 = 3, _4 = 4, _5 = 5, _6 = 6, _7 = 7, _8 = 8 }
}
