/*
 * Parameter persistence contract with parameterless init and save operations.
 */
namespace Demo_ADC.Model.storage
{
	public interface IParamSaver
	{
        void init();
        void save();
    }
}
