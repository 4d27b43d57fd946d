/*
 * Reads a text file holding one number per line into a double array. It rejects files whose line
 * count is not a power of two and passes read errors on to the caller.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Demo_ADC.Model.storage
{
    public class CSVLoader : ICSVLoader
    {
        public double[] load(string path)
        {
            double[] data;

            string[] lines;

            try
            {
                lines = File.ReadAllLines(path);
            }
            catch(Exception ex)
            {
                throw ex;
            }

            // A line count that is not a power of two, 0 and 6 included, is rejected.
            if(lines.Length == 0 || (lines.Length & (lines.Length - 1)) != 0)
            {
                throw new Exception("Количвество отсчетов в файле должно быть степенью двойки");
            }

            int size = lines.Length;

            data = new double[size];

            for(int i = 0; i < size; i++)
            {
                // Double.Parse uses the current culture. A blank or non-numeric line still counts
                // toward the size check above and then makes the whole load fail with a
                // FormatException.
                data[i] = Double.Parse(lines[i]);
            }

            return data;
        }
    }
}
