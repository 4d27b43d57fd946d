/*
 * Exception that carries only a message to the Exception base.
 */
using System;

namespace Demo_ADC.GALREVIA.registers
{
    public class RIExceprion : Exception
    {
        public RIExceprion(string msg) : base(msg)
        {

        }
    }
}
