/*
 * Three save overloads: two columns, one column, or UInt32 data with a column count.
 */
using System;

namespace Demo_ADC.Model.storage
{
	public interface ICSVSaver
	{
        void save(double[] col1, double[] col2, string filename);
        void save(double[] col1, string filename);
        void save(UInt32[] data, int colnum, string filename);
    }
}
