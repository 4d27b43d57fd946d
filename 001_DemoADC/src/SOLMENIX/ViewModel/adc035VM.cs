/*
 * Serves as the view model for a window that drives an ADC evaluation board through io, holding
 * register objects, acquisition settings and two OxyPlot charts. The connect command opens the
 * link and writes a start-up configuration, and the write and read commands transfer every checked
 * register in list order. The update command reads samples from one channel on a worker task and
 * can trim them to whole signal periods. It then redraws the time-domain and spectrum charts and
 * saves both arrays as CSV. The sample rate comes from configuration-register fields through
 * table_fs and is recomputed after every configuration write, connect and acquisition. The cts
 * field acts as a busy flag shared by the two acquisition commands, so only one of them runs at a
 * time.
 */
using Demo_ADC.Common.MVVM.ViewModels;
using Demo_ADC.SOLMENIX.Model.adc_lib;
using Demo_ADC.Model.storage;
using Demo_ADC.WindowEngine;
using lib5101NV035_evb;
using lib5101NV035_evb.commands;
using lib5101NV035_evb.registers;
using lib5101NV035_evb.registers.r;
using lib5101NV035_evb.registers.rw;
using lib5101NV035_evb.registers.w;
using MathNet.Numerics;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demo_ADC.SOLMENIX.ViewModel
{
    class adc035VM : BaseVM
    {
        public ICommunication io { get; }


        /// <summary>
        /// Sample rates in hertz, built in the constructor as 1e6 / table_t[i] and indexed by the
        /// configuration register's FS field; it must be filled before getFs is first called.
        /// </summary>
        private double[] table_fs;
        /// <summary>
        /// Divisors turned into table_fs; entry 5 (960) gives 1e6 / 960 ≈ 1041.67 Hz. Because the
        /// array is double, the division in the constructor is not an integer division.
        /// </summary>
        private double[] table_t = { 336, 192, 288, 384, 480, 960, 1920, 5120, 10240, 20480, 40960, 102400, 204800, 327680, 655360, 1310720 };

        /// <summary>
        /// Every register created in initRegs, in creation order; the write and read commands walk
        /// this list, so that order is the order of bus transfers.
        /// </summary>
        private List<Register> regs = new List<Register>();
        #region properties

        private IAdcParameters adcprms;
        public IAdcParameters adc_params
        {
            set
            {
                adcprms = value;
                notify("adc_params");
            }
            get => adcprms;
        }

        private ISigmaDeltaAdcParameters sdadcprms;
        public ISigmaDeltaAdcParameters adc_sd_params
        {
            set
            {
                sdadcprms = value;
                notify("adc_sd_params");
            }
            get => sdadcprms;
        }

        private bool connected = false;
        public bool isConnected
        {
            set
            {
                connected = value;
                notify("isConnected");
            }
            get => connected;
        }

        private bool dataChecked = false;
        /// <summary>
        /// Ticks or clears all eight data registers at once, so the read command can include or
        /// skip them as a group. The constructor sets the backing field directly because the
        /// registers do not exist yet when it runs.
        /// </summary>
        public bool isDataChecked
        {
            get => dataChecked; 
            set
            { 
                dataChecked = value; 
                dat1.IsChecked = dataChecked;
                dat2.IsChecked = dataChecked;
                dat3.IsChecked = dataChecked;
                dat4.IsChecked = dataChecked;
                dat5.IsChecked = dataChecked;
                dat6.IsChecked = dataChecked;
                dat7.IsChecked = dataChecked;
                dat8.IsChecked = dataChecked;
                notify("isDataChecked"); 
            }
        }

        private bool isrunning = false;
        public bool IsRunning
        {
            get => isrunning;
            set { isrunning = value; notify("IsRunning"); }
        }


        private List<int> chList;

        public List<int> ChList
        {
            get => chList;
            set
            {
                chList = value;
                notify("ChList");
            }
        }

        private int ch;
        public int ChannelNum
        {
            get => ch;
            set
            {
                ch = value;
                notify("ChannelNum");
                Console.WriteLine(ch.ToString());
            }
        }

        private List<int> nbitList;

        public List<int> NbitList
        {
            set
            {
                nbitList = value;
                notify("NbitList");
            }
            get
            {
                return nbitList;
            }
        }

        private List<int> nList;

        public List<int> NList
        {
            set
            {
                nList = value;
                notify("NList");
            }
            get
            {
                return nList;
            }
        }

        private int wrdsnum;
        public int WordsNumber
        {
            get => wrdsnum; 
            set
            {
                wrdsnum = value;
                notify("WordsNumber");
            }
        }

        private int storeWordsNum;
        /// <summary>
        /// Clamped to at least 16 words per channel; the save-to-file command requests eight times
        /// this value, so at least 128 words.
        /// </summary>
        public int StoreWordsNum
        {
            get => storeWordsNum; 
            set
            {
                if (value < 16)
                    storeWordsNum = 16;
                else
                    storeWordsNum = value;
                notify("StoreWordsNum");
            }
        }

        private bool optimizeFFT;
        public bool OptimizeFFT
        {
            get => optimizeFFT;
            set
            {
                optimizeFFT = value;
                notify("OptimizeFFT");
            }
        }

        private int trgt;

        public int Target
        {
            get => trgt;
            set
            {
                trgt = value;
                notify("Target");
            }
        }

        private bool fclkMCU = false;
        /// <summary>
        /// If toggleFclk fails, the stored value stays as it was, but the change is still notified
        /// so a bound control snaps back to the real state.
        /// </summary>
        public bool FclkMCU
        {
            get => fclkMCU;
            set
            {
                if (toggleFclk(value))
                    fclkMCU = value;
                notify("FclkMCU");
            }
        }


        private PlotModel plotModel;

        public PlotModel PlotModel
        {
            get => plotModel;
            set
            {
                plotModel = value;
                notify("PlotModel");
            }
        }

        private bool showMrk;
        /// <summary>
        /// Redraws the small red markers (series 1) at every spectrum bin. Bin i sits at i * Fs /
        /// DATA.Length Hz, so 2048 samples at about 1041.67 Hz gives about 0.509 Hz between points.
        /// Spectrum and DATA must already hold data.
        /// </summary>
        public bool ShowMarkers
        {
            set
            {
                showMrk = value;
                ScatterSeries s = (ScatterSeries)PlotModel.Series[1];
                s.Points.Clear();
                if (showMrk)
                {
                    for (int i = 0; i < adc_params.Spectrum.Length; i++)
                    {
                        s.Points.Add(new ScatterPoint(i * adc_params.Fs / adc_params.DATA.Length, adc_params.Spectrum[i]));
                    }
                }
                PlotModel.InvalidatePlot(true);
                notify("ShowMarkers");
            }
            get => showMrk;
        }

        private PlotModel plotModelData;

        public PlotModel PlotModelData
        {
            get => plotModelData;
            set
            {
                plotModelData = value;
                notify("PlotModelData");
            }
        }
        #endregion

        #region registers
        public CommunicationRegister com { get; private set; }
        public STAT stat { get; private set; }
        public ConfigRegister cfg { get; private set; }
        public DAT1 dat1 { get; private set; }
        public DAT2 dat2 { get; private set; }
        public DAT3 dat3 { get; private set; }
        public DAT4 dat4 { get; private set; }
        public DAT5 dat5 { get; private set; }
        public DAT6 dat6 { get; private set; }
        public DAT7 dat7 { get; private set; }
        public DAT8 dat8 { get; private set; }
        public TINT tint { get; private set; }
        #endregion

        /// <summary>
        /// Builds one register object per device register, all sharing io. Each starts checked and
        /// reports reads and writes back to this view model.
        /// </summary>
        private void initRegs(ICommunication io)
        {
            com = new CommunicationRegister(io);
            regs.Add(com);
            stat = new STAT(io);
            regs.Add(stat);
            cfg = new ConfigRegister(io);
            regs.Add(cfg);
            dat1 = new DAT1(io);
            regs.Add(dat1);
            dat2 = new DAT2(io);
            regs.Add(dat2);
            dat3 = new DAT3(io);
            regs.Add(dat3);
            dat4 = new DAT4(io);
            regs.Add(dat4);
            dat5 = new DAT5(io);
            regs.Add(dat5);
            dat6 = new DAT6(io);
            regs.Add(dat6);
            dat7 = new DAT7(io);
            regs.Add(dat7);
            dat8 = new DAT8(io);
            regs.Add(dat8);
            tint = new TINT(io);
            regs.Add(tint);
            foreach (Register reg in regs)
            {
                reg.IsChecked = true;
                reg.OnRead += OnRegRead;
                reg.OnWrite += OnRegWrite;
            }
        }

        /// <summary>
        /// After the configuration register is written, the sample rate and word width are taken
        /// from its new field values: Format10 = 1 gives 20 bits, anything else 16.
        /// </summary>
        private void OnRegWrite(Register reg) {

            if (reg is ConfigRegister) {
                adc_params.Fs = getFs();
                adc_params.Nbit = cfg.Format10 == 1 ? 20 : 16;
            }
        }

        /// <summary>
        /// With CLKS = 1 the rate is read straight from table_fs. Otherwise it is scaled by the
        /// reference clock Fref over a full-scale value of 16 (CLK4 = 1) or 4 (CLK4 = 0), and Fref
        /// is first clamped to that value in adc_params. Example: CLKS = 0, CLK4 = 0, FS = 0, Fref
        /// = 2 gives 2976.19 * 2 / 4 ≈ 1488.1 Hz.
        /// </summary>
        private double getFs()
        {
            double fs = 0;
            if (cfg.CLKS == 1)
            {
                fs = table_fs[cfg.FS];
            }
            else
            {
                if (cfg.CLK4 == 1)
                {
                    if (adc_params.Fref > 16)
                        adc_params.Fref = 16;
                    fs = table_fs[cfg.FS] * adc_params.Fref / 16;
                }
                else
                {
                    if (adc_params.Fref > 4)
                        adc_params.Fref = 4;
                    fs = table_fs[cfg.FS] * adc_params.Fref / 4;
                }
            }
            return fs;
        }


        /// <summary>
        /// Searches backwards from the end of x for the last point where the signal returns to its
        /// first sample value u, crossing in the same direction as the first step. Only steps whose
        /// slope sign agrees with that first step are tested. A crossing counts only if the sample
        /// is within Target (1 % of the peak-to-peak range, truncated to int) of u.
        /// </summary>
        private bool getFullPeriodsCoord(double[] x, out int coord)
        {
            coord = 0;

            double tr = x[1] - x[0];
            double u = x[0];
            Console.WriteLine("u=" + u.ToString());
            double xmin = x.Min();

            double xmax = x.Max();
            // Target is a notified property, so this search also updates whatever is bound to it.
            Target = (int)((xmax - xmin) * 0.01);

            bool done = false;
            for (int i = x.Length - 1; i > 1; i--)
            {
                double t = x[i] - x[i - 1];

                if (!(tr * t < 0))
                {
                    if (t > 0 && x[i] > u && x[i - 1] <= u)
                    {
                        coord = i;
                        double trg = Math.Abs(u - x[coord]);
                        if (trg <= Target)
                        {
                            Console.WriteLine("trg=" + trg.ToString() + " coord=" + coord.ToString());
                            done = true;
                            break;
                        }
                    }

                    if (t <= 0 && x[i] < u && x[i - 1] >= u)
                    {
                        coord = i;
                        double trg = Math.Abs(u - x[coord]);
                        if (trg <= Target)
                        {
                            Console.WriteLine("trg=" + trg.ToString() + " coord=" + coord.ToString());
                            done = true;
                            break;
                        }
                    }

                    // Gives up once the scan falls below three quarters of the length, e.g. under
                    // index 1536 for 2048 samples. This check runs only on steps that passed the
                    // slope test.
                    if (i < x.Length * 0.75)
                    {
                        Console.WriteLine("EndWindow");
                        break;
                    }
                }
            }
            // Moves back one sample, so coord + 1 samples (indices 0 to i - 1) end just before the
            // signal returns to u. The value is also decremented when the search failed.
            coord -= 1;
            return done;
        }

        /// <summary>
        /// Drops one more sample from the start on each failed search until getFullPeriodsCoord
        /// succeeds. The result starts at offset shift - 1 of x and holds coord + 1 samples. If no
        /// offset succeeds, the window shrinks until indexing x[1] throws, which the update command
        /// turns into its own error message.
        /// </summary>
        private double[] getFullPeriodsData(double[] x)
        {
            int shift = 0;
            int coord = 0;
            bool done = false;
            double[] win = null;
            while (!done)
            {
                win = new double[x.Length - shift];
                Array.Copy(x, shift, win, 0, win.Length);
                done = getFullPeriodsCoord(win, out coord);
                shift++;
            }

            double[] windata = new double[coord + 1];
            Array.Copy(win, windata, windata.Length);


            return windata;
        }

        /// <summary>
        /// Widens the raw unsigned sample codes to double, value for value, for the trimming and
        /// analysis code.
        /// </summary>
        private double[] getDouble(UInt32[] data)
        {
            double[] data_dbl = new double[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                data_dbl[i] = data[i];
            }
            return data_dbl;
        }

        #region commands

        public ButtonClickCommand closeCmd { get; }
        public ButtonClickCommand testCmd { get; }
        public ButtonClickCommand connectCmd { get; }
        public ButtonClickCommand writeCmd { get; }
        public ButtonClickCommand readCmd { get; }
        public ButtonClickCommand updateCmd { get; }

        public ButtonClickCommand resetZoomSpecCmd { get; }
        public ButtonClickCommand resetZoomDataCmd { get; }
        public ButtonClickCommand getDataToFileCmd { get; }

        /// <summary>
        /// Non-null while an acquisition command is running. Both acquisition commands return at
        /// once if it is set, and clear it when they finish.
        /// </summary>
        private CancellationTokenSource cts = null;

        private WindowService ws;
        #endregion



        public adc035VM()
        {
            ws = WindowService.getInstance();

            // Must be filled before getFs runs below. Registers must also exist before cfg is read
            // and before isDataChecked is ever set.
            table_fs = new double[table_t.Length];

            for (int i = 0; i < table_fs.Length; i++)
            {
                table_fs[i] = 1 / table_t[i] * 1000000;
            }

            io = new SPComm();
            solmenix_adc_lib adc = new solmenix_adc_lib();
            adc_params = adc;
            adc_sd_params = adc;
            saver = new CSVSaver("5101HB035");

            dataChecked = true;
            initRegs(io);


            NbitList = new List<int> { 16, 20 };
            NList = new List<int> { 512, 1024, 2048, 4096, 8192 };
            ChList = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };

            StoreWordsNum = 16;
            WordsNumber = 2048;
            OptimizeFFT = true;
            ChannelNum = 7;

            // Fref is set before getFs so that the non-CLKS branch scales by a defined reference
            // value.
            adc_params.Fref = 4;
            adc_params.Fs = getFs();
            adc_params.Nbit = 20;

            initDataChart();
            initSpectrumChart();

            closeCmd = new ButtonClickCommand(() => onClose?.Invoke());
            connectCmd = new ButtonClickCommand(() =>
            {

                // Toggles the link. When connected, a successful close yields false (disconnected)
                // and a failed close leaves it true; when disconnected, the result of open is
                // stored.
                isConnected = isConnected?!io.close():io.open();

                

                if (isConnected) {
                    // Start-up configuration is set on the in-memory register, and Fs is
                    // recomputed from it before the write. CLKS = 1 with FS = 5 gives table_fs[5]
                    // ≈ 1041.67 Hz.
                    cfg.Format10 = 1;
                    cfg.REFS = 1;
                    cfg.CLKS = 1;
                    cfg.MDS = 4;
                    cfg.FS = 5;
                    adc_params.Fs = getFs();

                    try { 
                        if (!cfg.Write(ADCNumber._1))
                            ws.ShowDialog(new msgVM("Ошибка!", $"Не удалось записать регистр {cfg.Name}"));
                        // Reads the register back after writing so its in-memory fields match the
                        // device; both a false result and an exception lead to the same error
                        // dialog.
                        cfg.Read(ADCNumber._1);
                    } catch (Exception e) {
                        ws.ShowDialog(new msgVM("Ошибка!", $"Не удалось записать регистр {cfg.Name}"));
                    }
                }
            });



            writeCmd = new ButtonClickCommand(() =>
            {
                // First pass only checks that at least one checked register is writable, so a
                // warning can be shown before anything is sent.
                bool selected = false;

                foreach (Register reg in regs)
                {
                    selected |= reg.IsChecked && (reg is WriteRegister || reg is ReadWriteRegister);
                }

                if (!selected)
                {
                    ws.ShowDialog(new msgVM("Предупреждение!", "Не выбран ни один регистр"));
                    return;
                }

                // Writes checked writable registers in regs order and stops at the first failure,
                // leaving later registers unwritten.
                foreach (Register reg in regs)
                {
                    if (reg.IsChecked)
                    {
                        if (reg is WriteRegister || reg is ReadWriteRegister)
                        {
                            if (!((IWritable)reg).Write(ADCNumber._1))
                            {
                                ws.ShowDialog(new msgVM("Ошибка!", $"Не удалось записать регистр {reg.Name}"));
                                return;
                            }
                        }
                    }
                }

            });

            readCmd = new ButtonClickCommand(() =>
            {
                // Same two-pass pattern as writeCmd, but for readable registers; reading stops at
                // the first failed register.
                bool selected = false;

                foreach (Register reg in regs)
                {
                    selected |= reg.IsChecked && (reg is ReadRegister||reg is ReadWriteRegister);
                }

                if (!selected)
                {
                    ws.ShowDialog(new msgVM("Предупреждение!", "Не выбран ни один регистр"));
                    return;
                }

                foreach(Register reg in regs)
                {
                    if (reg.IsChecked)
                    {
                        if (reg is ReadRegister || reg is ReadWriteRegister)
                        {

                            if (!((IReadable)reg).Read(ADCNumber._1))
                            {
                                ws.ShowDialog(new msgVM("Ошибка!", $"Не удалось прочитать регистр {reg.Name}"));
                                return;
                            }
                        }
                    }
                }
            });


            updateCmd = new ButtonClickCommand(async () => {

                if(cts != null)
                {
                    return;
                }

                UInt32[] data = new UInt32[WordsNumber];
                cts = new CancellationTokenSource();

                // 16-bit format requests 16-bit words; any other Nbit (20 here) requests 24-bit
                // words.
                WordLength wl = adc_params.Nbit == 16 ? WordLength._16bit : WordLength._24bit;


                progressVM progress = new progressVM("Чтение данных...");

                WindowService.getInstance().ShowDialog(progress);


                try
                {
                    await Task.Run(() =>
                    {
                        // The transfer runs off the UI thread; the returned array replaces the
                        // preallocated one.
                        GetADCData getADCData = new GetADCData(io, (UInt32)WordsNumber, wl, (ChNumber)ChannelNum,ADCNumber._1,cts.Token);

                        data = getADCData.execute();
                    });

                    // Fs and the single-ended flag (MDS = 2) are refreshed from cfg before the
                    // data is analysed and plotted.
                    adc_params.Fs = getFs();
  
                    adc_sd_params.IsSingleEnded = cfg.MDS == 2;

                    if (OptimizeFFT)
                    {
                        double[] data_dbl = getDouble(data);

                        double[] windata;

                        try
                        {
                            // Any failure of the trimming search, including the index error when
                            // no full period is found, is reported with one fixed message.
                            windata = getFullPeriodsData(data_dbl);
                        }
                        catch (Exception)
                        {
                            throw new Exception("Не удалось выполнить оптимизацию ДПФ");
                        }
                         

                        adc_params.DATA = windata;
                    } else
                    {
                        adc_params.DATA = getDouble(data);
                    }


                    // Spectrum, harmonic and spur values are read from adc_params only after DATA
                    // has been assigned. The x-axis limits are set before the series are refilled.
                    updateXData(adc_params.DATA, adc_params.Fs);
                    updateDataChart(adc_params.DATA, adc_params.Fs);
                    
                    updateXSpectrum(adc_params.Spectrum.Length, adc_params.Fs);
                    updateSpectrumChart(adc_params.Spectrum);

                    saver.save(adc_params.Spectrum, "spectrum_HB035.csv");
                    saver.save(adc_params.DATA, "data_HB035.csv");
                }
                catch (Exception e)
                {
                    ws.ShowDialog(new msgVM("Ошибка!", e.Message));
                }
                finally
                {
                    cts = null;
                    progress.onClose();
                }

              });

            getDataToFileCmd = new ButtonClickCommand(async () =>
            {
                if(cts != null)
                {
                    return;
                }
                cts = new CancellationTokenSource();
                // Reads StoreWordsNum words from each of the eight channels in one request, then
                // saves them as eight columns on the worker task.
                UInt32[] data = new UInt32[StoreWordsNum * 8 ];
                WordLength wl = adc_params.Nbit == 16 ? WordLength._16bit : WordLength._24bit;

                progressVM progress = new progressVM("Сохранение данных всех каналов...");

                WindowService.getInstance().ShowDialog(progress);

                try
                {
                    await Task.Run(() =>
                    {
                        GetADCData getADCData = new GetAllChADCData(io, (UInt32)(StoreWordsNum*8), wl, ADCNumber._1);                        
                        data = getADCData.execute();

                        saver.save(data, 8,"all_data.csv");

                    });
                    
                }
                catch (Exception e)
                {
                    ws.ShowDialog(new msgVM("Ошибка!", e.Message));
                }
                finally
                {
                    progress.onClose();
                }

                cts = null;
            });
            resetZoomSpecCmd = new ButtonClickCommand(() =>
            {
                PlotModel.ResetAllAxes();
                PlotModel.InvalidatePlot(true);
            });

            resetZoomDataCmd = new ButtonClickCommand(() =>
            {
                PlotModelData.ResetAllAxes();
                PlotModelData.InvalidatePlot(true);
            });
        }

        

        /// <summary>
        /// Formats axis labels with the default string conversion of the current culture.
        /// </summary>
        private string _yFormatter(double d)
        {
            return string.Format("{0}", d);

        }

        /// <summary>
        /// Series order matters: index 0 is the spectrum line, 1 the optional bin markers, and 2
        /// the single spur point. updateSpectrumChart and ShowMarkers cast by these indices.
        /// </summary>
        private void initSpectrumChart()
        {
            PlotModel = new PlotModel();
            PlotModel.PlotAreaBorderColor = OxyColor.FromAColor(0x1E, OxyColors.Gray);

            LinearAxis xAxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                IsPanEnabled = true,
                Minimum = 0,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColor.FromAColor(0x1E, OxyColors.Gray),
                MinorStep = 10,
                MinorGridlineStyle = LineStyle.Dot,
                MinorGridlineColor = OxyColor.FromAColor(0x1E, OxyColors.Gray),
                MajorTickSize = 0,
                MinorTickSize = 0,
                Title = "Частота, Гц"
            };

            // Amplitude axis is fixed from -180 to 10 and cannot be zoomed or panned; only the
            // frequency axis moves.
            LinearAxis yAxis = new LinearAxis {
                Position = AxisPosition.Left,
                IsZoomEnabled = false,
                IsPanEnabled = false,
                Minimum = -180,
                Maximum = 10,
                MajorStep = 10,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColor.FromAColor(0x1E, OxyColors.Gray),
                MinorStep = 5,
                MinorGridlineStyle = LineStyle.Dot,
                MinorGridlineColor = OxyColor.FromAColor(0x1E, OxyColors.Gray),
                MajorTickSize = 0,
                MinorTickSize = 0,
                Title = "Амплитуда, дБПШ"
            };

            PlotModel.Axes.Add(xAxis);
            PlotModel.Axes.Add(yAxis);

            
            PlotModel.Series.Add(new LineSeries
            {
                LineStyle = LineStyle.Solid,
                Color = OxyColors.Blue,
                StrokeThickness = 0.5,
                TrackerFormatString = "{X:0.## Гц} {Y:0.## дБПШ}"
            });

            PlotModel.Series.Add(new ScatterSeries
            {
                MarkerSize = 1,
                MarkerFill = OxyColors.Red
            });

            PlotModel.Series.Add(new ScatterSeries
            {
                MarkerSize = 3,
                MarkerType = MarkerType.Circle,
                MarkerFill = OxyColors.Red
            }) ;
        }

        private void updateSpectrumChart(double[] data)
        {
            LineSeries l = (LineSeries)PlotModel.Series[0];
            l.Points.Clear();
            ScatterSeries s = (ScatterSeries)PlotModel.Series[1];
            // When markers are off, the ShowMarkers setter has already cleared them, so they are
            // only rebuilt here when shown.
            if(ShowMarkers){
                s.Points.Clear();
            }
            
            ScatterSeries ss = (ScatterSeries)PlotModel.Series[2];
            ss.Points.Clear();


            for (int i = 0; i < data.Length; i++)
            {
                l.Points.Add(new DataPoint(i * adc_params.Fs / adc_params.DATA.Length, data[i]));
                if (ShowMarkers)
                {
                    s.Points.Add(new ScatterPoint(i * adc_params.Fs / adc_params.DATA.Length, data[i]));
                }

            }

            PlotModel.Annotations.Clear();
            //добавление нумерации гармоник
            for (int i = 1; i < adc_params.h_position.Length; i++)
            {
                double x = adc_params.h_position[i] * adc_params.Fs / adc_params.DATA.Length;
                double y = adc_params.h_dBc[i];
                if (!double.IsInfinity(y))
                {
                    PlotModel.Annotations.Add(new TextAnnotation() { Text = (i + 1).ToString(),
                                             TextPosition = new DataPoint(x, y + 5), StrokeThickness = 0 });
                }
            }
            // Marks the worst spur at its bin frequency, with its level taken as the negated SFDR
            // value.
            ss.Points.Add(new ScatterPoint(adc_sd_params.SpurCoord * adc_params.Fs / adc_params.DATA.Length, -1 * adc_params.SFDRFS));

            PlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Limits the frequency axis to half the sample rate, e.g. about 520.8 Hz at 1041.67 Hz.
        /// </summary>
        private void updateXSpectrum(int n, double fs)
        {
            LinearAxis x = (LinearAxis)PlotModel.Axes[0];
            x.MajorStep = 100;

            x.Maximum = fs / 2;
        }



        #region data plot logic

        private void initDataChart()
        {
            PlotModelData = new PlotModel();
            PlotModelData.PlotAreaBorderColor = OxyColor.FromAColor(0x1E, OxyColors.Gray);

            LinearAxis xAxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                IsPanEnabled = true,
                Minimum = 0,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColor.FromAColor(0x1E, OxyColors.Gray),
                MinorStep = 10,
                MinorGridlineStyle = LineStyle.Dot,
                MinorGridlineColor = OxyColor.FromAColor(0x1E, OxyColors.Gray),
                MajorTickSize = 0,
                MinorTickSize = 0,
                Title = "T, мс"
            };

            LinearAxis yAxis = new LinearAxis
            {
                Position = AxisPosition.Left,
                IsZoomEnabled = false,
                IsPanEnabled = false,
                Minimum = 0,
                LabelFormatter = _yFormatter,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColor.FromAColor(0x1E, OxyColors.Gray),              
                MinorGridlineStyle = LineStyle.Dot,
                MinorGridlineColor = OxyColor.FromAColor(0x1E, OxyColors.Gray),
                MajorTickSize = 0,
                MinorTickSize = 0,
                Title = "Амплитуда, LSB"
            };

            PlotModelData.Axes.Add(xAxis);
            PlotModelData.Axes.Add(yAxis);


            PlotModelData.Series.Add(new LineSeries
            {
                LineStyle = LineStyle.Solid,
                Color = OxyColors.Blue,
                StrokeThickness = 0.5,
                TrackerFormatString = "{X:0.## мс} {Y:0.## LSB}"
            });

            PlotModelData.Series.Add(new ScatterSeries
            {
                MarkerSize = 3,
                MarkerType = MarkerType.Triangle,
                MarkerFill = OxyColors.Red
            });
        }

        /// <summary>
        /// Sets the time axis in milliseconds, length / fs * 1000: 2048 samples at about 1041.67 Hz
        /// span about 1966 ms. The amplitude axis tops out at 2^Nbit, which is 1048576 for 20 bits.
        /// </summary>
        private void updateXData(double[] data, double fs)
        {
            LinearAxis x = (LinearAxis)PlotModelData.Axes[0];
            if (data.Length > 2048)
            {
                x.MajorStep = 500;
            }
            else
            {
                x.MajorStep = 100;
            }
            x.Maximum = data.Length * (1 / fs) * 1000;
            LinearAxis y = (LinearAxis)PlotModelData.Axes[1];
            y.Maximum = Math.Pow(2, adc_params.Nbit);
        }

        /// <summary>
        /// Sample i is drawn at i / fs * 1000 ms, matching the axis range set in updateXData.
        /// </summary>
        private void updateDataChart(double[] data, double fs)
        {

            LineSeries l = (LineSeries)PlotModelData.Series[0];
            l.Points.Clear();

            for (int i = 0; i < data.Length; i++)
            {
                l.Points.Add(new DataPoint(i * (1 / fs) * 1000, data[i]));
            }

            PlotModelData.InvalidatePlot(true);
        }
        #endregion

        /// <summary>
        /// Errors from the clock-source command are shown, and the FclkMCU setter keeps the old
        /// value when the board did not switch.
        /// </summary>
        private bool toggleFclk(bool mcu) {
            // An exception from execute is treated like a false result, so both reach the single
            // dialog below.
            int on = mcu ? 1 : 0;
            ToggleClkSource cmd = new ToggleClkSource(io, (UInt32)on);
            try {
                if (cmd.execute())
                    return true;
            }
            catch (Exception e) {
            }
            ws.ShowDialog(new msgVM("Ошибка!", "Не удалось переключить источник тактирования"));
            return false;
        }
        private ICSVSaver saver;
        private void OnRegRead(Register reg)
        {
            // Logs the register address and its data as binary, padded to 24 digits.
            Console.WriteLine(reg.Address.ToString() + "->" + Convert.ToString(reg.Data, 2).PadLeft(24, '0'));
        }
    }
}
