using Demo_ADC.GALREVIA.registers;
using Demo_ADC.GALREVIA.Model.IO;

namespace Demo_ADC.GALREVIA.Model.registers.service
{
    /// <summary>
    /// Register at address 0x54, zeroed and preselected so read and write act on it without user
    /// selection.
    /// </summary>
    class _54 : Register
    {
        public _54(ICommunicator io) : base(Address._54, io)
        {
            load(0);
            IsSelected = true;
        }
    }
}
