using Demo_ADC.GALREVIA.registers;
using Demo_ADC.GALREVIA.Model.IO;

namespace Demo_ADC.GALREVIA.Model.registers.service
{
    /// <summary>
    /// Register at address 0x56, zeroed and preselected so read and write act on it without user
    /// selection.
    /// </summary>
    class _56 : Register
    {
        public _56(ICommunicator io) : base(Address._56, io)
        {
            load(0);
            IsSelected = true;
        }
    }
}
