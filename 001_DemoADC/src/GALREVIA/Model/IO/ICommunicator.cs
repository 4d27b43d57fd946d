/*
 * Device link contract: Open/Close, 16-bit register access by byte address, and sample capture.
 */
namespace Demo_ADC.GALREVIA.Model.IO
{
	public interface ICommunicator
	{
        void Open();
        void Close();
        void WriteSPI(byte addr, ushort data);
        ushort ReadSPI(byte addr);
        double[] GetSamples(int n);
        bool IsConnected {get;set;}
    }
}
