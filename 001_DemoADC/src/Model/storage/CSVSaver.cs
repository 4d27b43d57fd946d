/*
 * Writes numeric arrays as space-separated text files into a per-program folder under the user's
 * Documents directory. Each save overload builds the whole text in a StringBuilder first, then
 * creates the target folder if it is absent and writes the file in one go. The folder name given
 * to the constructor selects the subfolder. The double overloads format values with ToString in
 * the current culture, and the uint overload writes hex.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Demo_ADC.Model.storage
{
    public class CSVSaver : ICSVSaver
    {
        private string progFolder;

        public CSVSaver(string progfolder)
        {
            this.progFolder = progfolder;
        }

        /// <summary>
        /// Writes the two arrays side by side, one row per index up to the longer length. For
        /// example, lengths 3 and 1 give the rows "a0 b0", "a1 " and "a2 ", with the missing value
        /// left empty.
        /// </summary>
        public void save(double[] col1, double[] col2, string filename)
        {
            StringBuilder sb = new StringBuilder();

            int n1 = col1.Length;
            int n2 = col2.Length;

            int k = n1 > n2 ? n1 : n2;
            for (int i = 0; i < k; i++)
            {
                string c1 = (i < n1) ? col1[i].ToString() : "";
                string c2 = (i < n2) ? col2[i].ToString() : "";
                sb.Append(String.Format("{0} {1}\n", c1, c2));
            }

            string filepath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The path ends in a directory named ".csv" inside Documents\Demo ADC\<progFolder>,
            // and the file itself is written inside that directory.
            filepath += "\\Demo ADC\\" + progFolder + "\\.csv";

            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }

            // StreamWriter opened on a path overwrites any existing file of that name.
            using (StreamWriter sw = new StreamWriter(filepath + "\\" + filename))
            {
                sw.Write(sb.ToString());
            }
        }

        public void save(double[] col1, string filename)
        {
            StringBuilder sb = new StringBuilder();

            int n1 = col1.Length;

            for (int i = 0; i < n1; i++)
            {
                string c1 = (i < n1) ? col1[i].ToString() : "";
                // Writes one value per line, each line ending in "\n".
                sb.Append(String.Format("{0}\n", c1));
            }

            string filepath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            filepath += "\\Demo ADC\\" + progFolder + "\\.csv";

            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }

            using (StreamWriter sw = new StreamWriter(filepath + "\\" + filename))
            {
                sw.Write(sb.ToString());
            }
        }

        /// <summary>
        /// Writes each value as eight uppercase hex digits followed by a space and breaks the line
        /// after every colnum values. For example, 5 values with colnum 2 give two full lines, then
        /// a last line with one value and no newline. A colnum of 0 throws DivideByZeroException at
        /// the modulo.
        /// </summary>
        public void save(uint[] data, int colnum, string filename)
        {
            StringBuilder sb = new StringBuilder();

            int k = 0;
            for (int i = 0; i < data.Length; i++)
            {
                sb.Append(String.Format("{0} ", data[i].ToString("X8")));
                k++;
                k = k % colnum;
                if(k == 0)
                    sb.Append(String.Format("\n"));
            }

            string filepath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            filepath += "\\Demo ADC\\" + progFolder + "\\.csv";

            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }

            using (StreamWriter sw = new StreamWriter(filepath + "\\" + filename))
            {
                sw.Write(sb.ToString());
            }
        }
    }
}
