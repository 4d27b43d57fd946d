using Demo_ADC.GALREVIA.registers;
using Demo_ADC.GALREVIA.Model.IO;

namespace Demo_ADC.GALREVIA.Model.registers.service
{
    /// <summary>
    /// Register at address 0x53, zeroed and preselected so read and write act on it without user
    /// selection.
    /// </summary>
    class _53 : Register
    {
        public _53(ICommunicator io) : base(Address._53, io)
        {
            load(0);
            IsSelected = true;
        }
    }
}
