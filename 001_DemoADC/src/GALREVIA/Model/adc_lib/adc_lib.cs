using System;
using System.Linq;
using Demo_ADC.Common.MVVM.ViewModels;
using MathNet.Numerics;
using MathNet.Numerics.IntegralTransforms;
using MathNet.Numerics.Random;
using MathNet.Numerics.LinearAlgebra.Double;
using System.Numerics;

// Практическое руководство. Выполнение простых вычислений при помощи PLINQ: https://docs.microsoft.com/ru-ru/dotnet/standard/parallel-programming/how-to-perform-simple-calculations-using-plinq
// Практическое руководство. Создание объекта Complex и вызов его методов: https://docs.microsoft.com/ru-ru/dotnet/standard/numerics/how-to-create-and-call-methods-on-a-complex-object
// Visual Studio — инструменты для свежих и сырых данных: https://itnan.ru/post.php?c=1&p=471192

namespace Demo_ADC.GALREVIA.Model.adc_lib
{
    /// <summary>
    /// Computes the spectrum and the quality figures from one sample block. Assigning DATA runs the
    /// whole analysis and updates every result property.
    /// </summary>
    public class adc_lib : BaseVM, IAdcParameters
    {
        private const int nyquist_zone_number = 7;

        private double[] data;
        /// <summary>Массив данных для обработки библиотекой.
        /// Количество отсчетов в массиве должно быть равно степени двойки.
        /// </summary>
        public double[] DATA
        {
            get => data;
            set
            {
                // The order matters: the carrier search uses the unmodified corrected spectrum,
                // and getRMSnoise later zeroes the signal bins in place.
                data = value;

                double[] correct_spectrum;
                Spectrum = getSpectrum(data, Nbit, out correct_spectrum);
                Spectrum1 = new double[correct_spectrum.Length];
                
                // -------------Carriers Nyquist Zones-------------------------
                if (CarrierDetect == true)
                {
                    // Произвести поиск частот в каждой зоне Найквиста
                    double fin_approx = getFreqOfMax(correct_spectrum);
                    Fin_nyquist = getNyquistCarriers(fin_approx);
                    // Fin is overwritten only when CarrierDetect is set; otherwise the harmonic
                    // positions use the Fin that was set by hand.
                    Fin = Fin_nyquist[0];
                }
                // ------------------------------------------------------------
                // ------------INPUT-----------------------------------------------
                Array.Copy(correct_spectrum, Spectrum1, correct_spectrum.Length);
                double sigval, rms_sig;
                SIGamp_db = getSIGamp(correct_spectrum, out sigval);
                rms_sig = getRMSsig(correct_spectrum);
                double rms_noise, spurval;
                rms_noise = getRMSnoise(correct_spectrum, out spurval);
                SNDR = getSNDR(rms_sig, rms_noise);
                ENOB = getENOB(SNDR);
                SFDR = getSFDR(sigval, spurval);
                // SNDRFS takes away the signed signal level, as SNRFS does below.
                SFDRFS = SFDR + Math.Abs(SIGamp_db);
                SNDRFS = SNDR - SIGamp_db;
                getSFDRFS(spurval);
                // -------HARMONICS------------------------------------------------------
                double otherspur_dBc;
                int[] h_pos;
                double[] h_dbc, rms_harm;
                // Harmonic bins are zeroed inside the same array the noise pass already emptied of
                // the fundamental.
                getRMSHarm(Fin, Fs, correct_spectrum, Esig, Nharms, Eharm, out otherspur_dBc, out h_pos, out h_dbc, out rms_harm);
                h_position = h_pos;
                h_dBc = h_dbc;
                this.otherspur_dBc = otherspur_dBc;
                // h_dBc index 0 is never filled, so indices 1 and 2 are the 2nd and 3rd harmonics.
                h_dBc_2 = h_dbc[1];
                h_dBc_3 = h_dbc[2];
                THD = getTHD(rms_sig, rms_harm);
                // SNR is taken over what remains after the fundamental and the harmonic bins have
                // been zeroed.
                SNR = getSNR(correct_spectrum, rms_sig);
                SNRFS = SNR - SIGamp_db;

            }
        }

        private int nbit;
        /// <summary>Разрядность входных данных</summary>
        public int Nbit
        {
            get => nbit;
            set
            {
                nbit = value;
                Console.WriteLine(nbit);
                notify();
            }
        }

        private int edc;
        /// <summary>Для корректного расчета характеристических получается игнорирование (обнуление) постоянной составляющей.
        /// Edc – целочисленный параметр, определяющий ширину полосы на нулевой НЗ, 
        /// которая заполнена полезным сигналом.
        /// Методом определения спектрального состава в Edc учитываются только 
        /// спектральные составляющие между 1 и Edc
        /// </summary>
        public int Edc
        {
            get => edc;
            set
            {
                edc = value;
                notify();
            }
        }

        private int esig;
        /// <summary>Целочисленный параметр, определяющий ширину полосы на НЗ, где расположен сигнал основной частоты,
        /// а также его гармоник</summary>
        public int Esig
        {
            get => esig;
            set
            {
                esig = value;
                notify();
            }
        }

        private int eharm;
        /// <summary>Целочисленный параметр, определяющий ширину полосы на НЗ, где расположена гармоника основного сигнала,
        /// без учета первых трёх гармоник</summary>
        public int Eharm
        {
            get => eharm;
            set
            {
                eharm = value;
                notify();
            }
        }

        private int nharms;
        /// <summary>Параметр, определяющий количество гармоник, которые необходимо учитывать при анализе</summary>
        public int Nharms
        {
            get => nharms;
            set
            {
                // At least 3 is enforced because getRMSHarm needs its loop to reach index 2 for
                // otherspur_dBc, and DATA reads h_dBc[1] and h_dBc[2].
                if (value < 3) value = 3;
                nharms = value;
                notify();
            }
        }

        private double fin;
        /// <summary>Частота основного сигнала</summary>
        public double Fin
        {
            get => fin;
            set
            {
                // Rounded to 10 decimals so frequencies computed by the carrier search compare and
                // display stably.
                fin = Math.Round(value, 10);
                notify();
                Console.WriteLine("Fin=" + fin);
            }
        }

        private double[] fin_nyq;
        /// <summary>Метка несущих частот в других Зонах Найквиста</summary>
        public double[] Fin_nyquist
        {
            get => fin_nyq;
            set
            {
                fin_nyq = value;
                notify();
            }
        }

        private double fref;
        /// <summary>Опорная частота входа CLK при скважности 50%</summary>
        public double Fref
        {
            get => fref;
            set
            {
                fref = value;
                // Fs is recomputed from Fref and Fdiv whenever either one changes. Before Fdiv is
                // set, the division by zero gives infinity or NaN.
                Fs = Fref / Fdiv;
                notify();
            }
        }

        private double fdiv;
        /// <summary>Множитель опорной частоты</summary>
        public double Fdiv
        {
            get => fdiv;
            set
            {
                fdiv = value;
                Fs = Fref / Fdiv;
                notify();
            }
        }

        private double fs;
        /// <summary>Частота дискретизации</summary>
        public double Fs
        {
            get => fs;
            set
            {
                fs = value;
                notify();
                Console.WriteLine("Fs=" + fs);
            }
        }

        private bool spc;
        /// <summary>Установка флага подавления постоянной составляющей сигнала при анализе
        /// В случае установки флага постоянная составляющая учитываться не будет.
        /// Если флаг сброшен - будет отображена постоянная составляющая.</summary>
        public bool SpectralComponent
        {
            get => spc;
            set
            {
                spc = value;
                notify();
            }
        }

        private bool carrier;
        /// <summary>Установка флага поиска несущей во всех зонах Найквиста на графике</summary>
        public bool CarrierDetect
        {
            get => carrier;
            set
            {
                carrier = value;
                notify();
            }
        }

        private double[] spec;
        /// <summary>Спектр; FFT где (2^k=data_lenth):
        ///20*log10(2*(1/data_lenth*abs(real(icfft/2^k)^2 + real(icfft/2^k)^2)^0.5)); 
        ///20*log10(2* (1 / OUT_LENTH * abs(real(icfft / (2 ^ k)) ^ 2 + real(icfft / (2 ^ k)) ^ 2) ^ 0.5))</summary>
        public double[] Spectrum
        {
            get => spec;
            set
            {
                spec = value;
                notify();
            }
        }

        private double sigamp;
        /// <summary>Амплитуда аработавшей несущей; amplitude = 20*log10(2*max_value(FFT's_absolute_value/2^k)).
        /// Например: 20*log10(2* 2.446614961953772e+07 / 2^16) = 0.445</summary>
        public double SIGamp_db
        {
            get => sigamp;
            set
            {
                sigamp = value;
                notify();
            }
        }

        private double sndr;
        /// <summary>Undistorted to noise signal ratios; SNRD is the ratio between the RMS (root mean square) value of the signal and the RMS value of the noise. (SNR обведен в круг) 
        /// Noise is the sum of all other spectral components except the fundamental, DC and the first five harmonics. </summary>
        public double SNDR
        {
            get => sndr;
            set
            {
                sndr = value;
                notify();
            }
        }

        private double snr;
        /// <summary>The ratio between the power of the wanted input signal to the power of unwanted noise, usually before the signal enters the ADC.
        /// SNR is the ratio between the RMS (root mean square) value of the signal and the RMS value of the noise. (SNR обведен в квадрат)
        /// Signal-to-noise ratio.
        /// Noise is the sum of all other spectral components except the fundamental, DC and the first five harmonics.</summary>
        public double SNR
        {
            get => snr;
            set
            {
                snr = value;
                notify();
            }
        }

        private double snrfs;
        public double SNRFS
        {
            get => snrfs;
            set
            {
                snrfs = value;
                notify();
            }
        }

        private double enob;
        /// <summary>Affective Number of Bits; ENOB = (SNRD - 1.76) / 6.02</summary>
        public double ENOB
        {
            get => enob;
            set
            {
                enob = value;
                notify();
            }
        }

        private double sfdr;
        /// <summary>The ratio between the RMS amplitude of the fundamental to the RMS amplitude of the second highest spur (synonym: No Spur Window)</summary>
        public double SFDR
        {
            get => sfdr;
            set
            {
                sfdr = value;
                notify();
            }
        }

        private double sfdrfs;
        /// <summary>с фильтрацией</summary>
        public double SFDRFS
        {
            get => sfdrfs;
            set
            {
                sfdrfs = value;
                notify();
            }
        }

        private double sndrfs;
        /// <summary>с фильтрацией</summary>
        public double SNDRFS
        {
            get => sndrfs;
            set
            {
                sndrfs = value;
                notify();
            }
        }

        private double thd;
        /// <summary>Ratio, usually expressed in dBs, of the sum of the powers of all harmonic components to the power of the fundamental frequency.(THD обведен в квадрат)</summary>
        public double THD
        {
            get => thd;
            set
            {
                thd = value;
                notify();
            }
        }

        /// <summary>Массив позиций основного сигнала (под индексом 0) и гармоник в спектре</summary>
        private int[] h_pos;
        public int[] h_position
        {
            get => h_pos;
            set
            {
                h_pos = value;
                notify();
            }
        }

        /// <summary>Массив амплитуд основного сигнала (под индексом 0) и гармоник в спектре</summary>
        private double[] h_dbc;
        public double[] h_dBc
        {
            get => h_dbc;
            set
            {
                h_dbc = value;
                notify();
            }
        }

        private double hdbc2;
        /// <summary>Амплитуда второй гармоники</summary>
        public double h_dBc_2
        {
            get => hdbc2;
            set
            {
                hdbc2 = value;
                notify();
            }
        }

        private double hdbc3;
        /// <summary>Амплитуда третьей второй гармоники</summary>
        public double h_dBc_3
        {
            get => hdbc3;
            set
            {
                hdbc3 = value;
                notify();
            }
        }

        private double otherspur;
        /// <summary>Амплитуда шума</summary>
        public double otherspur_dBc
        {
            get => otherspur;
            set
            {
                otherspur = value;
                notify();
            }
        }

        /// <summary> Спектр без постоянной составляющей; Spectrum после выполнения метода calculate </summary>
        public double[] Spectrum1 { get; set; }

        public double[] GetSinus(int n, double fs, double fin)
        {
            // Unit-amplitude sine offset by 1.0, so values run from 0 to 2 before scaling.
            double[] samples = Generate.Sinusoidal(n, fs, fin, 1.0, 1.0, 0.0); 
            for (int i = 0; i < samples.Length; i++)
            {
                // Scales 0..2 onto 0..(2^Nbit - 1). For Nbit 16 the codes run from 0 to 65535.
                samples[i] = (samples[i] / 2 * (Math.Pow(2, Nbit) - 1));
            }

            return samples;
        }

        /// <summary>
        /// Defaults: 16-bit data, bin widths of 4, 8 harmonics, Fin 10 and Fs 80 in the same units.
        /// </summary>
        public adc_lib()
        {
            Nbit = 16;
            Edc = 4;
            Esig = 4;
            Eharm = 4;
            Nharms = 8;
            Fin = 10;
            Fin_nyquist = new double[] { 10.0 };
            Fs = 80;
            SpectralComponent = true;
            CarrierDetect = true;
        }

        // Метод getSpectrum() находит частотный спектр входного сигнала при помощи алгоритма FFT
        private double[] getSpectrum(double[] data, int nbit, out double[] spectrum1)
        {
            int n = data.Length;

            // Проверка, что количество элементов массива data чётно
            if ((n % 2) > 0) throw new AdcParametersException("Количество отсчетов сигнала должно быть степенью двойки");

            double[] window = Window.BlackmanHarris(n);
            Complex[] inputSignal = new Complex[n];
            for (int i = 0; i < inputSignal.Length; i++)
            {
                // Maps codes to -1..1, applies the Blackman-Harris window, then scales by
                // 10^0.445.
                double tmp = ((((data[i] / (Math.Pow(2, nbit) - 1) * 2) - 1) * window[i])) * Math.Pow(10, 0.445);
                inputSignal[i] = new Complex(tmp, 0);
            }

            MathNet.Numerics.IntegralTransforms.Fourier.Forward(inputSignal, FourierOptions.Matlab); 
            // при помощи свойств Real и Imaginary записываем полученную спектральную плотность в два отдельных массива
            double[] FFT_db = new double[n / 2];  // Спектральная плотность исходного сигнала в дБ
            double[] FFT_abs = new double[FFT_db.Length];  // Модуль спектральной плотности исходного сигнала
            for (int i = 0; i < FFT_db.Length; i++)
            {
                // Only the first n/2 bins are kept. FFT_abs holds linear magnitudes and FFT_db
                // holds dB (20*log10 of 2*magnitude).
                double tmp = (1.0 / n) * Math.Abs(Math.Sqrt((Math.Pow(inputSignal[i].Real, 2) + Math.Pow(inputSignal[i].Imaginary, 2))));
                FFT_abs[i] = tmp;
                FFT_db[i] = 20 * Math.Log10(2 * tmp);
            }
            spectrum1 = getSpectrum1(FFT_abs);
            return FFT_db;
        }

        private double[] getSpectrum1(double[] spec)
        {
            double[] ret = new double[spec.Length];
            Array.Copy(spec, 0, ret, 0, ret.Length);
            // The first Edc bins are always zeroed to drop DC and its window leakage. Edc larger
            // than the spectrum length throws.
            for(int i = 0; i < Edc; i++)
            {
                ret[i] = 0;
            }
            if(SpectralComponent == false)
            {
                // отдельно удаляем постоянную состовляющую, т.к. она отображается в симметричной части графика (см. на hantek)
                for (int i = ret.Length - Edc; i < ret.Length; i++)
                {
                    ret[i] = 0;
                }
            }
            return ret;
        }
        #region NyquistCarriers
        private double getFreqOfMax(double[] spectrum)
        {
            double max = spectrum.Max();
            int ind = Array.IndexOf(spectrum, max);
            // Bin spacing is Fs / n, where n = 2 * spectrum length. For Fs 80 and 4096 bins, bin
            // 512 gives 5.
            double f = (Fs / (spectrum.Length * 2)) * ind;
            return f;
        }

        private double[] getNyquistCarriers(double fin)
        {
            double[] ret = new double[nyquist_zone_number];
            for (int i = 1; i <= ret.Length; i++)
            {
                // Odd i gives fin + Fs*(i/2) and even i gives -fin + Fs*(i/2), using integer
                // division. With fin 10 and Fs 80 the result is 10, 70, 90, 150, 170, 230, 250.
                double mult = fin / Math.Pow(-1, i - 1) + (Fs * (i / 2));
                ret[i - 1] = Math.Round(mult, 10);
            }
            return ret;
        }
        #endregion
        #region Характеристики спектра
        // Метод получения амлпитуды main_signal(fin)
        private double getSIGamp(double[] spectrum1, out double sigval)
        {
            double sigamp;
            sigval = spectrum1.Max();
            sigamp = 20 * Math.Log10(2 * sigval);
            return sigamp;
        }

        // Метод возвращает мощность полезного сигнала равной энергии его гармоник; RMSsig = 20*log10(sum(|harmRMS^2|))
        // в 2^14 - 0.44; в 2^16 - 0.42
        private double getRMSsig(double[] spectrum1)
        {
            double max_value = spectrum1.Max();
            int ind = Array.IndexOf(spectrum1, max_value);
            // Sums the squares of 2*Esig+1 bins centred on the peak; bins outside the array are
            // skipped.
            double[] rmssig = new double[2 * Esig + 1]; // приравнять размер массива к 2*Esig
            int j = 0;
            for(int i = ind - Esig; i <= ind + Esig; i++)
            {
                if (i >= spectrum1.Length || i < 0) continue; // так как соответствующего значения находится за пределами диапазона, переходим к следующей итерации
                rmssig[j++] = spectrum1[i] * spectrum1[i];
            }
            double sum = rmssig.Sum();
            // The factor 2 inside the root accounts for the one-sided spectrum holding half the
            // power.
            double RMS_sig = Math.Sqrt(2 * sum);
            return RMS_sig;
        }

        /// <summary>
        /// Метод возвращает мощность шума равную сумме энергии спектральных составляющих всех частот, 
        /// кроме самих гармоник (в расчетах идет для 2^16 'spectrum1[ind-4:ind+4]=0')
        /// </summary>
        private double getRMSnoise(double[] spectrum1, out double spurval)
        {
            double max_value = spectrum1.Max();
            int ind = Array.IndexOf(spectrum1, max_value);
            // обнуляем сигнал на первой гармонике
            for (int i = ind - Esig; i <= ind + Esig; i++)
            {
                if (i >= 0 && i < spectrum1.Length) spectrum1[i] = 0;
            }
            // spurval is the largest bin left after removing the fundamental, which is used for
            // SFDR.
            spurval = spectrum1.Max();
            double sum = 0;
            for (int i = 0; i < spectrum1.Length; i++) sum += spectrum1[i] * spectrum1[i];
            double RMS_noise = Math.Sqrt(2 * sum);
            return RMS_noise;
        }

        // Метод считающий отношение всего полезного сигнала к шуму (в методе при вычислении использовался сигнал здесь - spectrum)
        private double getSNDR(double RMSsig, double RMSnoise)
        {
            // SNDR = 20*log10(RMSsig/RMSnoise)
            return 20 * Math.Log10(RMSsig / RMSnoise);
        }

        // Метод расчета ENOB
        private double getENOB(double sndr)
        {
            // ENOB = (SNRD-1.76)/6.02
            return (sndr - 1.76) / 6.02;
        }

        // Метод получения разницы по амплитуде(db) между основным сигналом и самой большой гармоникой
        private double getSFDR(double sigval, double spurval)
        {
            // SFDR = 20*log(sigval) - 20*log10(spurval)
            return 20 * Math.Log10(sigval) - 20 * Math.Log10(spurval);
        }

        /// <summary>
        /// Returns SFDR relative to full scale, but the caller discards the result.
        /// </summary>
        private double getSFDRFS(double spurval)
        {
            return -20 * Math.Log10(2 * spurval);
        }

        // Метод вычислений мощностей гармоник каждой зоны и Шума; Ширина окна в данных приближена к полученным в исследовании (Esig=4, Eharm=4)                        
        private double[] getRMSHarm(double fin, double fs, double[] spectrum1, 
            int esig, int nharms, int eharm, 
            out double otherspur_dBc, out int[] h_position, out double[] h_dBc, out double[] rms_harm)
        {
            otherspur_dBc = 0.0;
            // Массив значений частот, учитываемых для получения гармоник
            double[] harm_freqs = new double[nharms];
            for (int i = 1; i <= harm_freqs.Length; i++) harm_freqs[i - 1] = fin * i;

            int spectrum_lenth = spectrum1.Length * 2;
            double fs_spectrum = fs / spectrum_lenth;
            h_position = new int[nharms];
            double[] h_freq = new double[nharms];
            rms_harm = new double[nharms];
            h_dBc = new double[nharms];
            // Starts at 1, so index 0 (the fundamental) keeps position 0, power 0 and dBc 0.
            for (int i = 1; i < nharms; i++)
            {
                double in_cycl_frequency = harm_freqs[i];
                int n = (int)(in_cycl_frequency / (fs / 2));
                int n0 = 0;
                // Stops once the zone stops changing, so a harmonic on fs/2 stays there.
                while (n > 0 && n != n0)
                {
                    in_cycl_frequency = (Math.Abs(in_cycl_frequency - fs));
                    n0 = n;
                    n = (int)(in_cycl_frequency / (fs / 2));
                }
                // Within half a bin of fs/2 the nearest bin is the last one kept.
                h_position[i] = Math.Min((int)Math.Round(in_cycl_frequency / fs_spectrum), spectrum1.Length - 1);
                h_freq[i] = in_cycl_frequency;

                double harm_val = 0;
                for(int j = h_position[i] - eharm; j <= h_position[i] + eharm; j++)
                {
                    // Bin 0 is excluded as well as out-of-range bins, unlike the signal window in
                    // getRMSsig.
                    if (j <= 0 || j >= spectrum1.Length) continue;
                    harm_val += spectrum1[j] * spectrum1[j];
                }
                rms_harm[i] = Math.Sqrt(2 * harm_val); // вычисление мощности i-ой гармоники
                // 20 * log10(2 * spectrum1[zone_numbers[i]]) - максимальное значение перед вычислением мощности гармоники
                h_dBc[i] = 20 * Math.Log10(2 * spectrum1[h_position[i]]);
                // обнуляем i-ю гармонику
                for (int j = h_position[i] - esig; j <= h_position[i] + esig; j++) //Esig - 4 - количество НЗ, которые добавляим в вычисление, прилежащие к зоне гармоники; 
                {
                    if (j <= 0 || j >= spectrum1.Length) continue;
                    spectrum1[j] = 0;
                }
                //--------------Other spur----------------
                double db1;
                // After the 2nd to 4th harmonics are removed (2nd and 3rd when Nharms is 3), the
                // largest remaining bin is recorded as otherspur_dBc.
                if (i == Math.Min(3, nharms - 1))
                {
                    db1 = spectrum1.Max() * 2;
                    otherspur_dBc = 20 * Math.Log10(db1);
                }
            }
            return rms_harm;
        }

        // Метод вычисления полной гармонический нелинейности на некоторой частоте, расчет выполнен в целях исследования (Total harmonic power)
        // метод тестировался для сигнала 1mhz
        private double getTHD(double RMSsig, double[] rms_harm)
        {
            double db;
            double sum = 0;
            // Index 0 is always 0, so the sum covers harmonics 2 to Nharms. If all are 0, the
            // division gives infinity.
            for(int i = 1; i < rms_harm.Length; i++)
            {
                sum += rms_harm[i] * rms_harm[i];
            }
            db = 20 * Math.Log10(RMSsig / Math.Sqrt(sum));
            return db;
        }

        private double getSNR(double[] spectrum1, double RMSsig)
        {
            double sum = 0;
            for (int i = 0; i < spectrum1.Length; i++)
            {
                sum += spectrum1[i] * spectrum1[i];
            }

            double RMSnoise = Math.Sqrt(2 * sum);
            double snr = 20 * Math.Log10(RMSsig / RMSnoise);
            return snr;
        }

        /// <summary>
        /// Not called; DATA computes SNDRFS inline.
        /// </summary>
        private double getSNDRFS(double sndr, double sig)
        {
            return sndr + sig;
        }
        #endregion
    }
}
