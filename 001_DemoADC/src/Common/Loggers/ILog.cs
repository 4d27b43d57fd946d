/*
 * Logging contract made up only of a write-only Debug string property.
 */
namespace Demo_ADC.Common.Loggers
{
	public interface ILog
	{
        string Debug { set; }

    }
}
