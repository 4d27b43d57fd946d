/*
 * Loads a file path into a single array of doubles.
 */
namespace Demo_ADC.Model.storage
{
	public interface ICSVLoader
	{
        double[] load(string path);
    }
}
