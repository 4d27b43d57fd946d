using Demo_ADC.GALREVIA.registers;
using Demo_ADC.GALREVIA.Model.IO;

namespace Demo_ADC.GALREVIA.Model.registers.service
{
    /// <summary>
    /// Register at REGISTER_56, zeroed and preselected so read and write act on it without user
    /// selection.
    /// </summary>
    class _56 : Register
    {
        public _56(ICommunicator io) : base(Address.REGISTER_56, io)
        {
            load(0);
            IsSelected = true;
        }
    }
}
