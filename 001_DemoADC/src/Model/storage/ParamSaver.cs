/*
 * Keeps a tab-separated log of measurement results in parameters.txt inside a stat folder under
 * the user's Personal folder. init appends a header row and save appends one row of values from
 * the shared parameter object, both in the same fourteen-column order. A save therefore needs an
 * earlier init for its columns to be labeled. Every row goes through write, which creates the
 * folder if needed, opens the file in append mode and closes it again, so no handle stays open
 * between calls. File-system errors reach the caller.
 */
using Demo_ADC.GALREVIA.Model.adc_lib;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Demo_ADC.Model.storage
{
    class ParamSaver : IParamSaver
    {
        private const string shift = "\t";

        IAdcParameters p;
        String path = "";
        FileStream fs;
        StreamWriter sw;
        int cntr;

        public ParamSaver(IAdcParameters parameters)
        {
            this.p = parameters;
     
        }

        /// <summary>
        /// Closing the writer in finally flushes the line and also closes the FileStream under it.
        /// </summary>
        private void write(String s) {
            String f = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Demo ADC\5101HB045\stat\";
            path = f + "parameters.txt";
            try {
                if (!Directory.Exists(f))
                {
                    Directory.CreateDirectory(f);
                }
                fs = new FileStream(path, FileMode.Append);
                sw = new StreamWriter(fs);
                sw.WriteLine(s);
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                sw?.Close();
            }
        }


        public void init()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Fin").Append(shift);
            sb.Append("Fs").Append(shift);
            sb.Append("SIGamp").Append(shift);
            sb.Append("SNDR").Append(shift);
            sb.Append("SNDRFS").Append(shift);
            sb.Append("ENOB").Append(shift);
            sb.Append("SFDR").Append(shift);
            sb.Append("SFDRFS").Append(shift);
            sb.Append("THD").Append(shift);
            sb.Append("SNR").Append(shift);
            sb.Append("SNRFS").Append(shift);
            sb.Append("h_2").Append(shift);
            sb.Append("h_3").Append(shift);
            sb.Append("otherspur").Append(shift);
            // Each row, header included, ends with a trailing tab after its last column.
            write(sb.ToString());
        }

        public void save()
        {
            StringBuilder sb = new StringBuilder();
            // Switches the calling thread's culture to en-US and leaves it that way, so '.' is the
            // decimal point; the N formats still add ',' group separators, so 1234.5 with N3
            // becomes 1,234.500.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        
            // Frequencies get three decimals, most levels four and the two harmonics two.
            sb.Append(p.Fin.ToString("N3")).Append(shift);
            sb.Append(p.Fs.ToString("N3")).Append(shift);
            sb.Append(p.SIGamp_db.ToString("N4")).Append(shift);
            sb.Append(p.SNDR.ToString("N4")).Append(shift);
            sb.Append(p.SNDRFS.ToString("N4")).Append(shift);
            sb.Append(p.ENOB.ToString("N4")).Append(shift);
            sb.Append(p.SFDR.ToString("N4")).Append(shift);
            sb.Append(p.SFDRFS.ToString("N4")).Append(shift);
            sb.Append(p.THD.ToString("N4")).Append(shift);
            sb.Append(p.SNR.ToString("N4")).Append(shift);
            sb.Append(p.SNRFS.ToString("N4")).Append(shift);

            sb.Append(p.h_dBc_2.ToString("N2")).Append(shift);
            sb.Append(p.h_dBc_3.ToString("N2")).Append(shift);
            sb.Append(p.otherspur_dBc.ToString("N4")).Append(shift);

            write(sb.ToString());
        }


    }
}
