/*
 * Computes ADC dynamic-performance figures from a block of samples. Assigning DATA runs the whole
 * analysis: spectrum, optional carrier detection, signal level, SNDR, ENOB, spur and SFDR values,
 * harmonic levels, THD, SNR, mean and standard deviation, each stored through a notifying
 * property. Many helpers and properties come from the adc_lib_v2 base, while this class overrides
 * the carrier aliasing and harmonic measurement. The harmonic step zeroes bins in the spectrum
 * array it receives, so the setter copies that array into Spectrum1 first.
 */
using Demo_ADC.GALREVIA.Model.adc_lib;
using MathNet.Numerics;
using MathNet.Numerics.Interpolation;
using MathNet.Numerics.Statistics;
using System;
using System.Linq;

namespace Demo_ADC.SOLMENIX.Model.adc_lib
{
    public class solmenix_adc_lib : adc_lib_v2, IAdcParameters, ISigmaDeltaAdcParameters
    {
        private double[] data;
        private double fref;
        private int nspr;
        private double spr;
        private double std;
        private double offset;
        private double mean;
        private bool isSingleEnded;

        /// <summary>
        /// The backing field holds the value times 1e6. For example, setting 100 stores 1e8 and
        /// recomputes Fs as 100 / Fdiv.
        /// </summary>
        public override double Fref
        {
            get { return fref / 1e6; }
            set { fref = value * 1e6; Fs = Fref / Fdiv; notify("Fref"); }
        }
        public int SpurCoord
        {
            get
            {
                return nspr;
            }

            set
            {
                nspr = value;
                notify("SpurCoord");
            }
        }
        public double SpurVal
        {
            get
            {
                return spr;
            }

            set
            {
                spr = value;
                notify("SpurVal");
            }
        }

        public override double[] DATA
        {
            get { return data; }
            set
            {
                data = value;

                double[] spectrum1;

                Spectrum = getSpectrum(data, Nbit, out spectrum1);
                Spectrum1 = new double[spectrum1.Length];

                // With CarrierDetect off, Fin keeps its previous value and is still used by the
                // harmonic step below.
                if (CarrierDetect)
                {
                    double fin = getFreqOfMax(spectrum1);
                    Fin_nyquist = getNyquistCarriers(fin);
                    Fin = Fin_nyquist[0];
                }

                // Taken before getRMSHarm clears harmonic bins in spectrum1, so Spectrum1 keeps
                // the unmodified spectrum.
                Array.Copy(spectrum1, Spectrum1, spectrum1.Length);

                double rms_sig = getRMSsig(spectrum1);
                SIGamp_db = getSIGamp(rms_sig);

                double rms_noise = getRMSnoise(spectrum1, out double esigt);
                SNDR = getSNDR(rms_sig, rms_noise);
                ENOB = getENOB(SNDR);

                double rms_spur = getRMSspur(spectrum1, out int nspur, out double spurval);
                SpurCoord = nspur;
                SpurVal = spurval;
                SFDR = getSFDR(SIGamp_db, rms_spur);
                SFDRFS = getSFDRFS(rms_spur);
                // Adding |SIGamp_db| refers SNDR to full scale. For example, SNDR 60 dB with a
                // signal at -3 dB gives 63.
                SNDRFS = SNDR + Math.Abs(SIGamp_db);

                // After this call the bins around each harmonic in spectrum1 are zero, so getSNR
                // below receives the spectrum with them cleared.
                getRMSHarm(Fin, Fs, spectrum1, Esig, Nharms, Eharm, out double otherspur_dBFS, out int[] h_position, out double[] h_dBFS, out double[] rms_harm);

                this.h_position = h_position;
                this.h_dBc = h_dBFS;
                this.otherspur_dBc = otherspur_dBFS;

                // Index 1 holds the second harmonic and index 2 the third, so Nharms below 3 makes
                // these reads throw.
                h_dBc_2 = h_dBFS[1];
                h_dBc_3 = h_dBFS[2];

                THD = getTHD(rms_sig, rms_harm);

                SNR = getSNR(spectrum1, rms_sig);
                SNRFS = SNR - SIGamp_db;

                STD = getSTD(data);
                MEAN = getMEAN(data);
            }
        }

        public double OFFSET
        {
            get { return offset; }
            set { offset = value; notify("OFFSET"); }
        }

        public double STD
        {
            get { return std; }
            set { std = value; notify("STD"); }
        }

        public bool IsSingleEnded
        {
            get { return isSingleEnded; }
            set { isSingleEnded = value; notify("IsSingleEnded"); }
        }

        public double MEAN
        {
            get { return mean; }
            set { mean = value; notify("MEAN"); }
        }

        public solmenix_adc_lib() : base()
        {
        }

        /// <summary>
        /// Odd zones add multiples of Fs to fin, and even zones add them to -fin, with i/2 using
        /// integer division. For example, Fs 100 and fin 10 give 10, 90, 110 and 190, each rounded
        /// to two decimals.
        /// </summary>
        protected override double[] getNyquistCarriers(double fin)
        {
            double[] nyquist = new double[nyquist_zone_number];

            for(int i = 1; i <= nyquist.Length; i++)
            {
                double fin1 = fin / Math.Pow(-1, i - 1) + Fs *(i/2);
                nyquist[i - 1] = Math.Round(fin1, 2);
            }


            return nyquist;
        }

        protected override double[] getRMSHarm(double fin, double fs, double[] spectrum1, int esig, int nharms, int eharm, out double otherspur_dBFS, out int[] h_position, out double[] h_dBFS, out double[] rms_harm)
        {
            otherspur_dBFS = 0;
            double[] fharm = new double[nharms];
            // fharm[i] holds harmonic number i+1, so fharm[0] is the carrier itself.
            for (int i = 1; i <= fharm.Length; i++)
            {
                fharm[i - 1] = fin * i;
            }

            // spectrum1 is one-sided, so the full transform has twice as many bins and df = fs /
            // (2·length).
            int Spectrum1_size = spectrum1.Length * 2;

            double df = fs / Spectrum1_size;
            h_position = new int[nharms];
             rms_harm = new double[nharms];
            h_dBFS = new double[nharms];
 
            // Starting at 1 skips the carrier, leaving index 0 of every output array at 0.
            for (int i = 1; i < nharms; i++)
            {
                double h = fharm[i];
                // Folds the harmonic into the first Nyquist zone by reflecting about fs while h
                // exceeds fs/2. For example, fs 100 and h 90 give H 1, then h 10 and H 0, so the
                // loop stops at 10.
                int H = (int)(h / (fs / 2));
                int H0 = 0;
                while (H > 0 && H != H0)
                {
                    h = Math.Abs(h - fs);
                    H0 = H;
                    H = (int)(h / (fs / 2));
                }
                h_position[i] = (int)Math.Round(h / df);
                double sum = 0;
                // Sums power over ±eharm bins around the harmonic, skipping bin 0 and bins past
                // the end. rms = sqrt(2·sum), and an all-zero window gives -Infinity dB.
                for (int j = h_position[i] - eharm; j <= h_position[i] + eharm; j++)
                {
                    if (j > 0 && j < spectrum1.Length)
                    {
                        sum += spectrum1[j] * spectrum1[j];
                    }
                }
                rms_harm[i] = Math.Sqrt(2 * sum);
                h_dBFS[i] = 20 * Math.Log10(rms_harm[i]) ;
                // Clears ±esig bins, not ±eharm, in the caller's array so later searches do not
                // see this harmonic.
                for (int j = h_position[i] - esig; j <= h_position[i] + esig; j++)
                {
                    if (j > 0 && j < spectrum1.Length)
                    {
                        spectrum1[j] = 0;
                    }
                }

                // Runs once, after the second and third harmonics are cleared, and measures the
                // largest remaining bin as the other spur. With nharms below 3, otherspur_dBFS
                // stays 0.
                if (i == 2)
                {
                    double spurval = spectrum1.Max();
                    int nspur = Array.IndexOf(spectrum1, spurval);

                    double[] arr = new double[2 * eharm + 1];
                    int tmp = 0;

                    for (int j = nspur - eharm; j <= nspur + eharm; j++)
                    {
                        if(j < spectrum1.Length && j >= 0)
                        {
                            arr[tmp++] = spectrum1[j] * spectrum1[j];
                        }
                    }

                    double sum_spur = arr.Sum();
                    double rms_spur = Math.Sqrt(2 * sum_spur);
                    otherspur_dBFS = 20 * Math.Log10(rms_spur);
                }
            }

            return rms_harm;
        }

        /// <summary>
        /// MathNet's StandardDeviation uses the N-1 estimator and returns NaN for fewer than two
        /// samples.
        /// </summary>
        private double getSTD(double[] data)
        {
            return Statistics.StandardDeviation(data);
        }

        private double getMEAN(double[] data)
        {
            return Statistics.Mean(data);
        }

        /// <summary>
        /// Takes the largest bin, first index on ties, and sums power over ±Eharm bins that fall
        /// inside the array. Unfilled slots of arr stay 0 and do not change the sum.
        /// </summary>
        protected double getRMSspur(double[] spectrum1, out int nspur, out double spurval)
        {
            spurval = spectrum1.Max();

            nspur = Array.IndexOf(spectrum1, spurval);

            double[] arr = new double[2 * Eharm + 1];
            int tmp = 0;

            for (int i = nspur - Eharm; i <= nspur + Eharm; i++)
            {
                if (i < spectrum1.Length && i >= 0)
                {
                    arr[tmp++] = spectrum1[i] * spectrum1[i];
                }
            }

            double sum = arr.Sum();
            return Math.Sqrt(2 * sum);
        }
    }
}
