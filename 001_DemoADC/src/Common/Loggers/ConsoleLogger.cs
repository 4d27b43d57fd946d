/*
 * Writes each string assigned to Debug to the console as one line.
 */
using Demo_ADC.Common.Loggers;

namespace Demo_ADC.Common.Loggers
{
    public class ConsoleLogger : ILog
    {
        public string Debug { set => System.Console.WriteLine(value); }
    }
}
