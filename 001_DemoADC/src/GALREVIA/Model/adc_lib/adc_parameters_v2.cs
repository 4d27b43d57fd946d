using System;
using System.Linq;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;
using MathNet.Numerics;
using Demo_ADC.Common.Loggers;
using Demo_ADC.Common.MVVM.ViewModels;

namespace Demo_ADC.GALREVIA.Model.adc_lib
{
    /// <summary>
    /// Computes the spectrum and converter quality figures for one capture. Assigning DATA
    /// recomputes everything. The other properties are settings read during that pass or results
    /// written by it, and each change raises PropertyChanged.
    /// </summary>
    public class adc_lib_v2 : BaseVM, IAdcParameters
    {
        /// <summary>
        /// Номер зоны найквиста
        /// </summary>
        protected const int nyquist_zone_number = 7;
        /// <summary>
        /// Данные АЦП в формате offset binary
        /// </summary>
        double[] data;
        public virtual double[] DATA
        {
            set
            {
                data = value;

                // spec1 is shared and changed in place by later steps, so the order below matters.
                // Noise clears the signal bins, so the spur search then finds the largest
                // remaining bin; harmonics clear their bins, so SNR then sums only what is left.
                double[] spec1;
                // Spectrum is in dB and still holds the DC bins; spec1 is linear magnitude with
                // the DC bins zeroed.
                Spectrum = getSpectrum(data,Nbit,out spec1);
                Spectrum1 = new double[ spec1.Length];
                if (CarrierDetect)
                {
                    // The strongest bin is taken as the first-zone input frequency. With detection
                    // off, Fin keeps its set value and the harmonic positions below follow it.
                    double maxPos = getFreqOfMax(spec1);
                    Fin_nyquist = getNyquistCarriers(maxPos);
                    Fin = Fin_nyquist[0];
                }
                // This copy is taken before any bins are cleared, so Spectrum1 still shows the
                // signal and harmonics.
                Array.Copy(spec1,Spectrum1,spec1.Length);
                double RMSsig = getRMSsig(spec1);
                SIGamp_db = getSIGamp(RMSsig);
                double val;
                // Zeroes the ±Esig bins around the peak inside spec1.
                double RMSnoise = getRMSnoise(spec1,out val);
                SNDR = getSNDR(RMSsig, RMSnoise);
                ENOB = getENOB(SNDR);
                // Runs after getRMSnoise, so the peak it finds is the largest spur, not the
                // carrier.
                double rmsspur = getRMSspur(spec1);
                SFDR = getSFDR(SIGamp_db, rmsspur);
                SFDRFS = getSFDRFS(rmsspur);
                
                // Example: SNDR 70 dB at a signal of -1 dBFS gives 71 dB.
                SNDRFS = SNDR + System.Math.Abs(SIGamp_db);

                

                double[] rms_harm2;
                int[] hpos;
                double[] h_dBFS;
                double other;
                double[] harms = getRMSHarm(Fin, Fs, spec1, Esig, Nharms, Eharm, 
                    out other, out hpos, out h_dBFS,out rms_harm2);
                h_position = hpos;
                h_dBc = h_dBFS;
                otherspur_dBc = other;
                // Index 0 is never filled and index k holds harmonic k+1, so [1] is the 2nd and
                // [2] the 3rd. Nharms is at least 3, so both exist.
                h_dBc_2 = h_dBFS[1];
                h_dBc_3 = h_dBFS[2];
                THD = getTHD(RMSsig, rms_harm2);

                // By now the signal and harmonic bins are zero, so this sum excludes distortion,
                // unlike SNDR.
                SNR = getSNR(spec1, RMSsig);
                // Example: SNR 72 dB at -1 dBFS gives 73 dB.
                SNRFS = SNR - SIGamp_db;
            }
            get
            {
                return data;
            }
        }
        /// <summary>
        /// Test tone in the offset-binary code range getSpectrum expects. Amplitude 1 around mean 1
        /// spans 0..2, scaled to 0..2^Nbit-1; for Nbit 16 that is 0..65535.
        /// </summary>
        public double[] GetSinus(int n, double fs, double fin)
        {
            double[] sin =  Generate.Sinusoidal(n, fs, fin, 1, 1,0,0);
            for (int i = 0; i < sin.Length;i++)
                sin[i] = sin[i] / 2.0 * (System.Math.Pow(2.0, this.Nbit) - 1.0);
            return sin;
        }
        /// <summary>
        /// Разрядность АЦП
        /// </summary>
        int nbit;
        public int Nbit
        {
            set
            {
                nbit = value;
                System.Console.WriteLine(nbit);
                notify("Nbit");
            }
            get
            {
                return nbit;
            }
        }
        /// <summary>
        /// Количество бинов исключаемых в области нулевой частоты
        /// </summary>
        int edc;
        public int Edc
        {
            set
            {
                edc = value;
                notify("Edc");
            }
            get
            {
                return edc;
            }
        }
        /// <summary>
        /// Количество бинов исключаемых в области сигнала
        /// </summary>
        int esig;
        public int Esig
        {
            set
            {
                esig = value;
                notify("Esig");
            }
            get
            {
                return esig;
            }
        }
        /// <summary>
        /// Количество бинов исключаемых в области гармоник
        /// </summary>
        int eharm;
        public int Eharm
        {
            set
            {
                eharm = value;
                notify("Eharm");
            }
            get
            {
                return eharm;
            }
        }
        /// <summary>
        /// Количество анализируемых гармоник
        /// </summary>
        int nharms;
        public int Nharms
        {
            set
            {
                // Clamped to at least 3 so that h_dBFS[1] and [2], read in DATA, always exist.
                if (value < 3)
                    value = 3;
                nharms = value;
                notify("Nharms");
            }
            get
            {
                return nharms;
            }
        }
        /// <summary>
        /// Частота тестового сигнала первой зоны найквиста
        /// </summary>
        double fin;
        public double Fin
        {
            set
            {
                // Rounded to 10 decimal places on every set, including carrier-detected values.
                fin = System.Math.Round(value,10);
                notify("Fin");
                System.Console.WriteLine("Fin=" + fin.ToString());
            }
            get
            {
                return fin;
            }
        }
        /// <summary>
        /// Частоты тестовых сигналов всех зон найквиста
        /// </summary>
        double[] fin_nyq;
        public double[] Fin_nyquist
        {
            set
            {
                fin_nyq = value;
                notify("Fin_nyquist");
            }
            get
            {
                return fin_nyq;
            }
        }
        /// <summary>
        /// Частота опорного осциллятора. МГц
        /// </summary>
        double fref;
        public virtual double Fref
        {
            set
            {
                fref = value;
                // Fs follows Fref/Fdiv whenever either of them changes, replacing any value set on
                // Fs directly. While Fdiv is 0 this double division gives infinity or NaN.
                Fs = Fref / Fdiv;
                notify("Fref");
            }
            get
            {
                return fref;
            }
        }
        /// <summary>
        /// Коэффициент деления через ФАПЧ
        /// </summary>
        double fdiv;
        public double Fdiv
        {
            set
            {
                fdiv = value;
                Fs = Fref / Fdiv;
                notify("Fdiv");
            }
            get
            {
                return fdiv;
            }
        }
        /// <summary>
        /// Частота семплирования. МГц
        /// </summary>
        double fs;
        public double Fs
        {
            set
            {
                fs = value;
                notify("Fs");
                System.Console.WriteLine("Fs=" + fs.ToString());
            }
            get
            {
                return fs;
            }
        }
        /// <summary>
        /// Spectral component
        /// </summary>
        bool spc;
        public bool SpectralComponent
        {
            set
            {
                spc = value;
                notify("SpectralComponent");
            }
            get
            {
                return spc;
            }
        }
        /// <summary>
        /// Поиск несущей
        /// </summary>
        bool carrier;
        public bool CarrierDetect
        {
            set
            {
                carrier = value;
                notify("CarrierDetect");
            }
            get
            {
                return carrier;
            }
        }
        /// <summary>
        /// Спектр сигнала dBFS
        /// </summary>
        double[] spec;
        public double[] Spectrum
        {
            set
            {
                spec = value;
                notify("Spectrum");
            }
            get
            {
                return spec;
            }
        }

        /// <summary>
        /// Амплитуда тестового сигнала dB SFDR
        /// </summary>
        double sigamp;
        public double SIGamp_db
        {
            set
            {
                sigamp = value;
                notify("SIGamp_db");
            }
            get
            {
                return sigamp;
            }
        }
        /// <summary>
        /// Дополнительное отношение сигнал шум, ДБ
        /// </summary>
        double sndr;
        public double SNDR
        {
            set
            {
                sndr = value;
                notify("SNDR");
            }
            get
            {
                return sndr;
            }
        }
        /// <summary>
        /// Отношение сигнал/шум. дБ
        /// </summary>
        double snr;
        public double SNR
        {
            set
            {
                snr = value;
                notify("SNR");
            }
            get
            {
                return snr;
            }
        }

        /// <summary>
        /// Относительное отношение сигнал\шум. дБ
        /// </summary>
        double snrfs;
        public double SNRFS
        {
            set
            {
                snrfs = value;
                notify("SNRFS");
            }
            get
            {
                return snrfs;
            }
        }
        /// <summary>
        /// Эффективное количество бит 
        /// </summary>
        double enob;
        public double ENOB
        {
            set
            {
                enob = value;
                notify("ENOB");
            }
            get
            {
                return enob;
            }
        }
        /// <summary>
        /// Динамический диапазон, свободный от побочных составляющих, дБc. dBCarrier
        /// </summary>
        double sfdr;
        public double SFDR
        {
            set
            {
                sfdr = value;
                notify("SFDR");
            }
            get
            {
                return sfdr;
            }
        }
        /// <summary>
        /// Динамический диапазон, свободный от побочных составляющих, дБFS. Full scale
        /// </summary>
        double sfdrfs;
        public double SFDRFS
        {
            set
            {
                sfdrfs = value;
                notify("SFDRFS");
            }
            get
            {
                return sfdrfs;
            }
        }
        /// <summary>
        /// Дополнительное отношение сигнал\шум, дБFs
        /// </summary>
        double sndrfs;
        public double SNDRFS
        {
            set
            {
                sndrfs = value;
                notify("SNDRFS");
            }
            get
            {
                return sndrfs;
            }
        }
        /// <summary>
        /// Коэффициент нелинейных искажений. дБ
        /// </summary>
        double thd;
        public double THD
        {
            set
            {
                thd = value;
                notify("THD");
            }
            get
            {
                return thd;
            }
        }
        /// <summary>
        /// Позиция гармоник
        /// </summary>
        int[] h_pos;
        public int[] h_position
        {
            set
            {
                h_pos = value;
                notify("h_position");
            }
            get
            {
                return h_pos;
            }
        }
        /// <summary>
        /// Уровни гармоник, дБ
        /// </summary>
        double[] h_dbc;
        public double[] h_dBc
        {
            set
            {
                h_dbc = value;
                notify("h_dBc");
            }
            get
            {
                return h_dbc;
            }
        }
        /// <summary>
        /// Уровень 2-ой гармоники, дБ
        /// </summary>
        double hdbc2;
        public double h_dBc_2
        {
            set
            {
                hdbc2 = value;
                notify("h_dBc_2");
            }
            get
            {
                return hdbc2;
            }
        }
        /// <summary>
        /// Уровень 3-ей гармоники, дБ
        /// </summary>
        double hdbc3;
        public double h_dBc_3
        {
            set
            {
                hdbc3 = value;
                notify("h_dBc_3");
            }
            get
            {
                return hdbc3;
            }
        }
        /// <summary>
        /// Уровень прочих побочных составляющих, дБ
        /// </summary>
        double otherspur;
        public double otherspur_dBc
        {
            set
            {
                otherspur = value;
                notify("otherspur_dBc");
            }
            get
            {
                return otherspur;
            }
        }
        /// <summary>
        /// Спектр сигнала для вывода на экран с учетом наличия нулевой частоты
        /// </summary>
        public double[] Spectrum1 { get; set; }

        /// <summary>
        /// Подготовка к запуску
        /// </summary>
        public adc_lib_v2()
        {
            // Fref and Fdiv stay 0 here and Fs is given directly; setting either of them later
            // replaces Fs with Fref/Fdiv.
            Nbit = 16;
            Edc = 4;
            Esig = 4;
            Eharm = 4;
            Nharms = 8;
            Fin = 10;
            Fin_nyquist = new double[]{10};
            Fs = 80;
            SpectralComponent = true;
            CarrierDetect = true;
        }

        /// <summary>
        /// Получение спектра
        /// </summary>
        /// <param name="data">Данные полученые с АЦП</param>
        /// <param name="nbit">Разрядность АЦП</param>
        /// <param name="spectrum1">Спектр с учетом исключения нулевого бина</param>
        /// <returns></returns>
        protected double[] getSpectrum(double[] data,int nbit,out double[] spectrum1)
        {
            int N = data.Length;
            // An odd sample count throws AdcParametersException, which escapes the DATA setter.
            if (N % 2 > 0)
               throw new AdcParametersException("Количество отсчетов сигнала должно быть степенью двойки");
            double[] window = Window.BlackmanHarris(N);

            Complex[] iqs = new Complex[N];
            for (int i = 0; i < iqs.Length; i++)
            {
                // Maps codes 0..2^nbit-1 onto -1..+1 (for 16 bits: 0 → -1, 65535 → +1) and applies
                // the Blackman-Harris window. It also applies a fixed gain of 10^0.445, which
                // raises every dB level by about 8.9 dB.
                double real = (data[i] / (Math.Pow(2.0, nbit) - 1.0) * 2.0 - 1.0) * window[i]*Math.Pow(10,0.445);
                iqs[i] = new Complex(real, 0);
            }
            // No library scaling, because the 1/N is applied per bin below.
            Fourier.Forward(iqs, FourierOptions.NoScaling);
            // Only the first N/2 bins are kept; 20·log10(2A) folds in the mirrored half. A bin
            // that is exactly zero gives -Infinity dB.
            double[] sp = new double[N / 2];
            double[] spec = new double[sp.Length];
            for (int i = 0; i < sp.Length; i++)
            {
                double A = 1.0 / N * System.Math.Abs(System.Math.Sqrt(System.Math.Pow(iqs[i].Real, 2) + System.Math.Pow(iqs[i].Imaginary, 2)));
                spec[i] = A;
                sp[i] = 20 * System.Math.Log10(2.0 * A);
            }
            // spectrum1 holds linear magnitudes A, not dB.
            spectrum1 = getSpectrum1(spec);
            return sp;
        }
        /// <summary>
        /// Получение спектра с игнорируемыми значением нулевой частоты
        /// </summary>
        /// <param name="spec"></param>
        /// <returns></returns>
        double[] getSpectrum1(double[] spec)
        {
            // Works on a copy, so the caller's spectrum stays intact. The first Edc bins are
            // always zeroed; the last Edc bins only when SpectralComponent is false.
            double[] spec1 = new double[spec.Length];
            Array.Copy(spec, 0, spec1, 0, spec1.Length);
            for (int i = 0; i < Edc; i++)
                spec1[i] = 0;
            if (!this.SpectralComponent)
                for (int i = spec1.Length - Edc; i < spec1.Length; i++)
                    spec1[i] = 0;
            return spec1;
        }
        /// <summary>
        /// Получение позиции максимума
        /// </summary>
        /// <param name="spectrum"></param>
        /// <returns></returns>
        protected double getFreqOfMax(double[] spectrum)
        {
            double max = spectrum.Max();
            int index = Array.IndexOf(spectrum, max);
            // Bin spacing is Fs/N with N = 2·length. Fs 80 with 4096 bins gives 80/8192 ≈ 0.00977
            // per bin, so a peak at index 1024 gives 10. Ties go to the first maximum.
            return Fs / (spectrum.Length * 2) * index;
        }
        /// <summary>
        /// Получение частот несущих
        /// </summary>
        /// <param name="fin">Входная частота</param>
        /// <returns></returns>
        protected virtual double[] getNyquistCarriers(double fin)
        {
            double[] sin_nyq = new double[nyquist_zone_number];
            for (int i = 1; i <= sin_nyq.Length; i++)
            {
                // Odd zones add the tone and even zones mirror it; i/2 is integer division. For
                // fin 10 and Fs 80 this gives 10, 70, 90, 150, 170, 230, 250.
                double f = fin / Math.Pow(-1, i - 1) + Fs * (i / 2);
                sin_nyq[i - 1] = Math.Round(f,10);
            }
            return sin_nyq;
        }
        /// <summary>
        /// Получение амплитуды сигнала
        /// </summary>
        /// <param name="spectrum1"></param>
        /// <param name="sigval"></param>
        /// <returns></returns>
        double getSIGamp(double[] spectrum1,out double sigval)
        {
            sigval = spectrum1.Max();
            return 20 * Math.Log10(2.0 * sigval);
        }
        protected double getSIGamp(double rmssig)
        {
            return 20 * Math.Log10(rmssig);
        }
        /// <summary>
        /// Обчет RMS сигнала в заданном количестве бинов
        /// </summary>
        /// <param name="spectrum1">Спектр</param>
        /// <returns></returns>
        protected double getRMSsig(double[] spectrum1)
        {
            double max = spectrum1.Max();
            int index = Array.IndexOf(spectrum1, max);

            // Sums power over the ±Esig bins around the peak. Bins past either end are skipped and
            // their slots stay 0, so the sum is unaffected. sqrt(2·sum) keeps the result on the
            // same 2A scale as Spectrum.
            double[] window = new double[Esig * 2 + 1];
            int n = 0;
            for (int i = index - Esig; i <= index + Esig; i++)
            {
                if (i < spectrum1.Length && i >= 0)
                    window[n++] = spectrum1[i] * spectrum1[i];
            }

            double sum = window.Sum();
            return Math.Sqrt(2.0 * sum);
        }
        /// <summary>
        /// Расчет RMS шума
        /// </summary>
        /// <returns>RMS шума</returns>
        protected double getRMSnoise(double[] spectrum1,out double spurval)
        {
            // Changes the caller's array by setting the ±Esig bins around the peak to 0, and later
            // steps in DATA rely on that. The remaining sum still includes harmonics and spurs, so
            // it measures noise plus distortion.
            double max = spectrum1.Max();
            int index = Array.IndexOf(spectrum1, max);

            for (int i = index - Esig; i <= index + Esig; i++)
            {
                if (i >= 0 && i < spectrum1.Length)
                    spectrum1[i] = 0;
            }
            spurval = spectrum1.Max();
            double sum = 0.0;
            for (int i = 0; i < spectrum1.Length; i++)
            {
                sum += spectrum1[i] * spectrum1[i];
            }

            return Math.Sqrt(2.0 * sum);
        }
        /// <summary>
        /// Расчет RMS гармоник
        /// </summary>
        /// <param name="spectrum1"></param>
        /// <returns></returns>
        double getRMSspur(double[] spectrum1)
        {
            // Same windowing as getRMSsig but ±Eharm wide; it clears nothing.
            double max = spectrum1.Max();
            int index = Array.IndexOf(spectrum1, max);

            double[] window = new double[Eharm * 2 + 1];
            int n = 0;
            for (int i = index - Eharm; i <= index + Eharm; i++)
            {
                if (i < spectrum1.Length && i >= 0)
                    window[n++] = spectrum1[i] * spectrum1[i];
            }


            double sum = window.Sum();
            return Math.Sqrt(2.0 * sum);
        }
        /// <summary>
        /// Получение дополнительного отношения сигнал\шум
        /// </summary>
        /// <param name="RMSsig"></param>
        /// <param name="RMSnoise"></param>
        /// <returns></returns>
        protected double getSNDR(double RMSsig, double RMSnoise)
        {
            return 20.0 * Math.Log10(RMSsig / RMSnoise);
        }
        /// <summary>
        /// Получение эффективного количество бит
        /// </summary>
        /// <param name="sndr"></param>
        /// <returns></returns>
        protected double getENOB(double sndr)
        {
            // Example: SNDR 74 dB gives (74-1.76)/6.02 ≈ 12.0 bits.
            return (sndr - 1.76) / 6.02;
        }
        /// <summary>
        /// Получение динамического диапазона, свободного от побочных составляющих
        /// </summary>
        /// <param name="sigamp"></param>
        /// <param name="rmsspur"></param>
        /// <returns></returns>
        protected double getSFDR(double sigamp, double rmsspur)
        {
            // Example: a signal at -1 dBFS and a spur at -80 dBFS give 79 dBc.
            return sigamp - 20 * System.Math.Log10(rmsspur);
        }
        /// <summary>
        /// Получение динамического диапазона, свободного от побочных гармоник относительно полной шкалы
        /// </summary>
        /// <param name="rmsspur"></param>
        /// <returns></returns>
        protected double getSFDRFS(double rmsspur)
        {
            // The same spur measured against full scale: a spur at -80 dBFS gives 80.
            return (-20.0)*System.Math.Log10(rmsspur);
        } 
        /// <summary>
        /// Получение дополнительного отношения сигнал\шум
        /// </summary>
        /// <param name="spectrum1"></param>
        /// <param name="RMSsig"></param>
        /// <returns></returns>
        protected double getSNR(double[] spectrum1, double RMSsig)
        {
            // Called after the signal and harmonic bins were cleared, so this sum is noise only.
            double sum = 0.0;
            for (int i = 0; i < spectrum1.Length; i++)
            {
                sum += spectrum1[i] * spectrum1[i];
            }
            double RMSnoise = Math.Sqrt(2.0 * sum);
            return 20.0 * Math.Log10(RMSsig / RMSnoise);
        }
        /// <summary>
        /// Расчет гармоник и спуров
        /// </summary>
        /// <param name="fin"></param>
        /// <param name="fs"></param>
        /// <param name="spectrum1"></param>
        /// <param name="esig"></param>
        /// <param name="nharms"></param>
        /// <param name="eharm"></param>
        /// <param name="otherspur_dBFS"></param>
        /// <param name="h_position"></param>
        /// <param name="h_dBFS"></param>
        /// <param name="rms_harm"></param>
        /// <returns></returns>
        protected virtual double[] getRMSHarm(double fin, double fs, double[] spectrum1, int esig, int nharms, int eharm, out double otherspur_dBFS, out int[] h_position, out double[] h_dBFS, out double[] rms_harm)
        {
            // Set when i reaches 3, or at the last harmonic when nharms is 3.
            otherspur_dBFS = 0.0;
            double[] harm = new double[nharms];
            for (int i = 1; i <= harm.Length; i++)
            {
                // harm[k] = (k+1)·fin. Index 0 is the fundamental, and the loop below skips it.
                harm[i - 1] = fin * i;
            }
            int F = spectrum1.Length * 2;
            double binsize = fs / F;
            int[] hPos = new int[nharms];
            h_position = hPos;
            double[] hin = new double[nharms];
            rms_harm = new double[nharms];
            double[] hcarr = new double[nharms];
            h_dBFS = new double[nharms];
            // Each pass handles harmonic i+1 and clears its ±esig bins, so later searches and
            // getSNR no longer see it.
            for (int i = 1; i < nharms; i++)
            {
                double h = harm[i];
                // Folds the harmonic back below fs/2 by reflecting it about fs. Example: fin 30,
                // fs 80, 3rd harmonic 90 → |90-80| = 10. The loop stops once the zone stops
                // changing, so a harmonic on fs/2 stays there.
                int z = (int)(h / (fs / 2.0));
                int z0 = 0;

                while (z > 0 && z != z0)
                {
                    h = System.Math.Abs(h - fs);
                    z0 = z;
                    z = (int)(h / (fs / 2.0));
                }
                // binsize is fs/N, so this is the nearest bin to the folded frequency.
                hPos[i] = (int)System.Math.Round(h / binsize);
                hin[i] = h;
                double sum = 0.0;
                for (int j = hPos[i] - eharm; j <= hPos[i] + eharm; j++)
                {
                     // Bin 0 is left out here and in the clearing below.
                     if (j > 0 && j < spectrum1.Length)
                        sum += spectrum1[j] * spectrum1[j];
                }
                rms_harm[i] = Math.Sqrt(2.0 * sum);
                h_dBFS[i] = 20.0 * System.Math.Log10(rms_harm[i]);
                for (int j = hPos[i] - esig; j <= hPos[i] + esig; j++)
                {
                    if (j > 0 && j < spectrum1.Length)
                        spectrum1[j] = 0;
                }
                double spur = 0;
                // At i == 3 only the signal and the 2nd to 4th harmonics are cleared (the 2nd and
                // 3rd when nharms is 3). The strongest remaining bin is reported as the other
                // spur, measured over ±eharm bins.
                if (i == System.Math.Min(3, nharms - 1))
                {
                    spur = spectrum1.Max();
                    int spurpos = Array.IndexOf(spectrum1,spur);

                    double[] window = new double[eharm * 2 + 1];
                    int n = 0;
                    for (int m = spurpos - eharm; m <= spurpos + eharm; m++)
                    {
                        if (m < spectrum1.Length && m >= 0)
                            window[n++] = spectrum1[m] * spectrum1[m];
                    }


                    double spursum = window.Sum();
                    double RMSsum = Math.Sqrt(2.0 * spursum);
                    otherspur_dBFS = 20.0 * System.Math.Log10(RMSsum);
                }
            }
            return rms_harm;
        }
        /// <summary>
        /// Расчет искажений
        /// </summary>
        /// <param name="RMSsig"></param>
        /// <param name="rms_harm"></param>
        /// <returns></returns>
        protected double getTHD(double RMSsig, double[] rms_harm)
        {
            double sum = 0.0;
            // Starts at 1 because index 0 is never filled. The ratio is signal over harmonics, so
            // the result is positive when the harmonics are weaker than the signal.
            for (int i = 1; i < rms_harm.Length; i++)
            {
                sum += rms_harm[i] * rms_harm[i];
            }
            return 20.0 * System.Math.Log10(RMSsig / System.Math.Sqrt(sum));
        }


    }
    public class AdcParametersException : Exception
    {
        public AdcParametersException(string message) : base(message)
        {

        }
    }
}
