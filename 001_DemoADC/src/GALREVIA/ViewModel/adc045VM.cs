/*
 * Drives an ADC test window: it stages chip register values, pulls sample blocks from the device
 * and draws their spectrum. Ten register objects share one communicator and sit in regs, so the
 * read and write commands move them to or from the device as a batch. Four extra registers are
 * touched only by the boost switch. A spectrum update fetches N samples on the UI thread and
 * rebuilds the plot on a pool thread under the plot's SyncRoot. It then saves samples and spectrum
 * to CSV and appends one row of measured parameters. The plot must exist before ShowMarkers or the
 * spectrum command is used, because both reach its two series by index.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Demo_ADC.Common.MVVM.ViewModels;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Demo_ADC.WindowEngine;
using Demo_ADC.GALREVIA.Model.adc_lib;
using Demo_ADC.GALREVIA.Model.registers.service;


using Demo_ADC.GALREVIA.Model.IO;
using Demo_ADC.GALREVIA.registers;
using Demo_ADC.Common.Loggers;
using Demo_ADC.Model.storage;

namespace Demo_ADC.GALREVIA.ViewModel {
    public class adc045VM : BaseVM {
        /// <summary>
        /// Shared window service that shows every error dialog raised in this view model.
        /// </summary>
        WindowService ws = WindowService.getInstance();

        private IAdcParameters adcprms;
        /// <summary>
        /// Holds the sample block and the computed results; the chart reads its Spectrum, Fs, DATA
        /// length and harmonic arrays.
        /// </summary>
        public IAdcParameters adc_params
        {
            get { return adcprms; }
            set
            {
                this.adcprms = value;
                notify("adc_params");

            }
        }
        private List<int> nbitList;
        public List<int> NbitList { 
            get { return nbitList; }
            set {
                this.nbitList = value;
                notify("NbitList");
            }
        }
        private int n;

        /// <summary>
        /// Number of samples requested per spectrum update; the constructor picks 32768 from NList,
        /// and each change is echoed to the console.
        /// </summary>
        public int N {
            get { return n; }
            set {
                this.n = value;
                Console.WriteLine(n);
                notify("N");
           }
        }
        private List<int> nlist;
        public List<int> NList {
            get { return nlist; }
            set {
                this.nlist = value;
                notify("NList");
            }
        }
        private bool showMrk;
        /// <summary>
        /// Toggling rebuilds the red scatter series from scratch: it is emptied, and when turned on
        /// it gets one point per spectrum bin, so Spectrum must already hold data at that moment.
        /// Bin i goes to x = i·Fs/DATA.Length; with Fs 128 and 32768 samples, bin 256 lands at 1.
        /// </summary>
        public bool ShowMarkers
        {
            get { return showMrk; }
            set {
                this.showMrk = value;

                ScatterSeries s = PlotModel.Series[1] as ScatterSeries;
                // The spectrum update changes the same points on a pool thread.
                lock (PlotModel.SyncRoot)
                {
                    s.Points.Clear();
                    if (showMrk) {
                        for (int i = 0; i < adc_params.Spectrum.Length; i++)
                        {
                            s.Points.Add(new ScatterPoint(i * adc_params.Fs / adc_params.DATA.Length, adc_params.Spectrum[i]));
                        }
                    }
                }
                PlotModel.InvalidatePlot(true);
                notify("ShowMarkers");
            }
        }
        /// <summary>
        /// Maps onto the 3-bit clock divider field and keeps the analysis divider one higher: DIV 1
        /// gives Fdiv 2. A value of 300 wraps to 44 in the byte cast, then CLK_CTRL clamps it to 7,
        /// giving Fdiv 8. Only the staged value changes; the device sees it on the next write.
        /// </summary>
        public int DIV {
            get { return clk_ctrl.clk_divider; }
            set {
                clk_ctrl.clk_divider = (byte)value;
                adcprms.Fdiv = clk_ctrl.clk_divider + 1;
                notify("DIV");
            }
        }
        private ICommunicator c;
        public ICommunicator comm {
            get { return c; }
            set {
                this.c = value;
                notify("comm");
            }
        }
        
            

        private PlotModel plotModel;

        public PlotModel PlotModel
        {
            get { return plotModel; }
            set
            {
                plotModel = value;
                notify("PlotModel");
            }
        }

        private R_CNTRL rcntrl;
        public R_CNTRL r_cntrl{
            get { return rcntrl; }
            set {
                this.rcntrl = value;
                notify("r_cntrl");
            }
        }

        private MUX mx;
        public MUX mux {
            get { return mx; }
            set
            {
                this.mx = value;
                notify("mux");
            }
        }
        private CORRECTION corr;
        public CORRECTION correction {
            get { return corr; }
            set
            {
                this.corr = value;
                notify("correction");
            }
        }
        private PWR_CTRL pwr;
        public PWR_CTRL pwr_ctrl {
            get { return pwr; }
            set
            {
                this.pwr = value;
                notify("pwr_ctrl");
            }
            }
        private BUF_CONTROL buf;
        public BUF_CONTROL buf_ctrl {
            get { return buf; }
            set {
                this.buf = value;
                notify("buf_ctrl");
            }
        }
        private OUT_AND outand;
        public OUT_AND out_and {
            get { return outand; }
            set {
                this.outand = value;
                notify("out_and");
            }
        }
        private OUT_OR outor;
        public OUT_OR out_or {
            get { return outor; }
            set
            {
                this.outor = value;
                notify("out_or");
            }
        }
        private CLK_CTRL clk;
        public CLK_CTRL clk_ctrl {
            get { return clk; }
            set
            {
                this.clk = value;
                notify("clk_ctrl");
            }
        }
        private DATA1 d1;
        public DATA1 data1 {
            get { return d1; }
            set {
                this.d1 = value;
                notify("data1");
            }
        }
        private DATA2 d2;
        public DATA2 data2 {
            get { return d2; }
            set {
                this.d2 = value;
                notify("data2");
            }
        }
        /// <summary>
        /// Switching loads one of two fixed value sets into registers 53 to 56 and writes them at
        /// once, outside the regs batch.
        /// </summary>
        private bool boost = false;
        public bool IsBoost {
            get { return boost; }
            set {
                
                if (value)
                {
                    r53.Data = 0b11011011;
                    r54.Data = 13863;
                    r55.Data = 295;
                    r56.Data = 16423;
                }
                else {
                    r53.Data = 3;
                    r54.Data = 39;
                    r55.Data = 103;
                    r56.Data = 39;
                }
                // If any write throws, the setter returns before storing the flag or notifying, so
                // the property keeps its previous value; registers written before the failure keep
                // their new contents.
                try
                {
                    r53.write();
                    r54.write();
                    r55.write();
                    r56.write();
                }
                catch (Exception) {
                    return;
                }
                // The read-back only echoes each register to the console in hex; it runs outside
                // the try, so a read failure propagates out of the setter and also leaves the flag
                // unchanged.
                r53.read();
                Console.WriteLine(r53.Data.ToString("X4"));
                r54.read();
                Console.WriteLine(r54.Data.ToString("X4"));
                r55.read();
                Console.WriteLine(r55.Data.ToString("X4"));
                r56.read();
                Console.WriteLine(r56.Data.ToString("X4"));

                boost = value;
                notify("IsBoost");
            }
        }

        /// <summary>
        /// Builds a fresh plot model; the order of Series.Add matters, because updateChart and
        /// ShowMarkers take index 0 as the line and index 1 as the markers.
        /// </summary>
        private void initChart()
        {
            this.PlotModel = new PlotModel();

            this.PlotModel.PlotAreaBorderColor = OxyColor.FromAColor(30, OxyColors.Gray);

            var linearAxisX = new LinearAxis();
            {
                linearAxisX.Position = AxisPosition.Bottom;
                linearAxisX.IsPanEnabled = true;

                // Only the lower end is fixed here; updateX sets the upper end and the major step
                // for each spectrum.
                linearAxisX.Minimum = 0;

                linearAxisX.MajorGridlineStyle = LineStyle.Solid;
                linearAxisX.MajorGridlineColor = OxyColor.FromAColor(30, OxyColors.Gray);
                linearAxisX.MinorStep = 1;
                linearAxisX.MinorGridlineStyle = LineStyle.Dash;
                linearAxisX.MinorGridlineColor = OxyColor.FromAColor(30, OxyColors.Gray);
                linearAxisX.MajorTickSize = 0;
                linearAxisX.MinorTickSize = 0;
                linearAxisX.Title = "Частота, МГц";
            }

            var linearAxisY = new LinearAxis();
            {
                linearAxisY.Position = AxisPosition.Left;
                // The vertical range is locked at -160 to 10 with zoom and pan disabled, while the
                // frequency axis can still be panned.
                linearAxisY.IsZoomEnabled = false;
                linearAxisY.IsPanEnabled = false;

                linearAxisY.Minimum = -160;
                linearAxisY.Maximum = 10;

                linearAxisY.MajorStep = 10;
                linearAxisY.MajorGridlineStyle = LineStyle.Solid;
                linearAxisY.MajorGridlineColor = OxyColor.FromAColor(30, OxyColors.Gray);
                linearAxisY.MinorStep = 5;
                linearAxisY.MinorGridlineStyle = LineStyle.Dash;
                linearAxisY.MinorGridlineColor = OxyColor.FromAColor(30, OxyColors.Gray);
                linearAxisY.MajorTickSize = 0;
                linearAxisY.MinorTickSize = 0;
                linearAxisY.Title = "Амплитуда, дБПШ";
            }

            this.PlotModel.Axes.Add(linearAxisX);
            this.PlotModel.Axes.Add(linearAxisY);

            this.PlotModel.Series.Add(new LineSeries
            {
                LineStyle = LineStyle.Solid,
                Color = OxyColors.Blue,
                TrackerFormatString = "{X:0.###### МГц} {Y:0.## дБПШ}",
                StrokeThickness = 0.5
                
            });

            this.PlotModel.Series.Add(new ScatterSeries {
                MarkerSize = 1,
                MarkerFill = OxyColors.Red
            
            });
        }

        /// <summary>
        /// Rebuilds both series from the given spectrum and relabels harmonics; the caller must
        /// hold PlotModel.SyncRoot, as the spectrum command does, because the view renders from the
        /// same collections.
        /// </summary>
        private void updateChart(double[] data)
        {
            LineSeries series_lines = PlotModel.Series[0] as LineSeries;
            series_lines.Points.Clear();

            ScatterSeries series_markers = PlotModel.Series[1] as ScatterSeries; 
            // When markers are off, the ShowMarkers setter already emptied this series, so it is
            // left alone.
            if (ShowMarkers)
            {
                series_markers.Points.Clear();
            }


            for (int i = 0; i < data.Length; i++)
            {
                series_lines.Points.Add(new DataPoint(i * adc_params.Fs / adc_params.DATA.Length, data[i]));
                if (ShowMarkers)
                {
                    series_markers.Points.Add( new ScatterPoint(i * adc_params.Fs / adc_params.DATA.Length, data[i]));
                }
            }
            // Annotations are rebuilt each time so labels from the previous spectrum never linger.
            PlotModel.Annotations.Clear();
            // Entry 0 is skipped and entry i is labeled i+1, so the first drawn label reads 2;
            // entries whose dBc is infinite have no plottable level and get no label.
            for (int i = 1; i < adc_params.h_position.Length; i++)
            {
                if (
                    double.IsInfinity(
                        adc_params.h_dBc[i]
                    )
                ) continue;

                // Harmonic bin positions use the same bin-to-frequency scale as the series, and
                // each label sits 5 units above its level.
                double hX = adc_params.h_position[i] * adc_params.Fs / adc_params.DATA.Length;
                double hY = adc_params.h_dBc[i];

                var anno = new OxyPlot.Annotations.TextAnnotation { Text = (i + 1)+"", TextPosition = new DataPoint(hX,hY+5), StrokeThickness = 0 };
                PlotModel.Annotations.Add(anno);
            }

            PlotModel.InvalidatePlot(true);

        }
        /// <summary>
        /// Sets the frequency axis to run from 0 to half the sampling rate with a major step of 5;
        /// Fs 128 gives a maximum of 64.
        /// </summary>
        private void updateX(int n, double fs) {
            var linearAxisX = (LinearAxis)(PlotModel.Axes[0]);
            linearAxisX.MajorStep = 5;
            linearAxisX.Maximum = (fs / 2);
        }

        

        /// <summary>
        /// Batch of registers for readCmd and writeCmd, processed in insertion order; r53 to r56
        /// are not in it.
        /// </summary>
        List<Register> regs = new List<Register>();
        
        public adc045VM()
        {

            adc_params = new adc_lib_v2();
            
            icsvs = new CSVSaver("5101HB045");
            icsvl = new CSVLoader();

            iprms = new ParamSaver(adc_params);

            // A failure to write the header row only shows a dialog; construction goes on.
            try {
                iprms.init();
            }
            catch (Exception e)
            {
                ws.ShowDialog(new msgVM("Ошибка!", e.Message));
            }

            log = new ConsoleLogger();

           comm = new Communicator(log);

            


            // Every register gets the same communicator, so they all talk over the one connection
            // that connectCmd opens and closes.
            r_cntrl = new R_CNTRL(comm);
            regs.Add(r_cntrl);
            
            mux = new MUX(comm);
            regs.Add(mux);
            correction = new CORRECTION(comm);
            regs.Add(correction);
            pwr_ctrl = new PWR_CTRL(comm);
            regs.Add(pwr_ctrl);
            buf_ctrl = new  BUF_CONTROL(comm);
            regs.Add(buf_ctrl);
            out_and = new OUT_AND(comm);
            regs.Add(out_and);
            out_or = new OUT_OR(comm);
            regs.Add(out_or);
            clk_ctrl = new CLK_CTRL(comm);
            regs.Add(clk_ctrl);
            data1 = new DATA1(comm);
            regs.Add(data1);
            data2 = new DATA2(comm);
            regs.Add(data2);
            // Not added to regs, so batch read and write skip these four.
            r53 = new _53(comm);
            
            r54 = new _54(comm);
            r55 = new _55(comm);
            r56 = new _56(comm);

            // Must run before anything reaches PlotModel.Series or PlotModel.Axes.
            initChart();

            NbitList = new List<int>() { 12, 14, 16 };
            NList = new List<int>() { 8192, 16384, 32768, 65536, 131072, 262144 };
            N = 32768;
            // Requires clk_ctrl to exist; stages divider 1 and Fdiv 2 without touching the device.
            DIV = 1;


            // Set on the backing field rather than through adc_params, so no adc_params change
            // notification is raised.
            adcprms.Fref = 156.25;
            adcprms.Esig = 16;


            closeCmd = new ButtonClickCommand(() => { 
                onClose?.Invoke();
            });
            // The async lambda runs synchronously up to the await, so GetSamples blocks the UI
            // thread; a failed fetch shows a dialog and skips plotting and saving.
            updateSpectrumCmd = new ButtonClickCommand(async () =>
            {
                try
                {
                    adc_params.DATA = comm.GetSamples(N);
                }
                catch (Exception e) {
                    ws.ShowDialog(new msgVM("Ошибка!", e.Message));
                    return;
                }

                // Plot rebuilding runs on a pool thread; its errors are shown through the
                // dispatcher because dialogs need the UI thread.
                await Task.Run(() =>
                {
                    try
                    {
                        // The plot view reads the model under SyncRoot while it renders.
                        lock (PlotModel.SyncRoot)
                        {
                            updateX(adc_params.Spectrum.Length, adc_params.Fs);

                            updateChart(adc_params.Spectrum);
                        }
                    }
                    catch (Exception err)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() => ws.ShowDialog(new msgVM("Ошибка!", err.Message)));
                    }


                });
                // Runs after the chart work even if that failed, since chart errors were caught
                // inside the task; writes both CSV files and appends one parameter row.
                try
                {
                    icsvs.save(adc_params.DATA, "samples.csv");
                    icsvs.save(adc_params.Spectrum, "spectrum.csv");
                    iprms.save();
                }
                catch (Exception e) {
                    ws.ShowDialog(new msgVM("Ошибка!", e.Message));
                }
                


            });

            resetZoomCmd = new ButtonClickCommand(() =>
            {
                this.PlotModel.ResetAllAxes();
                this.PlotModel.InvalidatePlot(true);
            });

            // Steps the staged zero offset by one; CORRECTION clamps it to the signed 16-bit
            // range, so repeated presses stop at 32767 or -32768.
            plusZeroOffset = new ButtonClickCommand(() => {
                correction.zero_offset += 1;            
            });
            minusZeroOffset = new ButtonClickCommand(() => {
                correction.zero_offset -= 1;
            });

            // Toggles the connection; after opening, it reads every batch register so the bound
            // fields show the device state.
            connectCmd = new ButtonClickCommand(() =>
            {
                try
                {
                    if (comm.IsConnected)
                    {
                        comm.Close();
                    }
                    else
                    {
                        comm.Open();
                        readCmd.Execute(null);
                    }
                }
                catch ( Exception err ){
                    ws.ShowDialog(new msgVM("Ошибка!", err.Message));


                }
            }
            );

            writeCmd = new ButtonClickCommand(() =>
            {
                try
                {
                    // Stops at the first failing register; those before it have already been
                    // written.
                    foreach (Register reg in regs)
                    {
                        reg.write();
                    }
                }
                catch (Exception err)
                {
                    ws.ShowDialog(new msgVM("Ошибка!", err.Message));
                }
         
            });
            readCmd = new ButtonClickCommand(() =>
            {
                try
                {
                    foreach (Register reg in regs)
                    {
                        reg.read();
                    }
                }
                catch (Exception err)
                {
                    ws.ShowDialog(new msgVM("Ошибка!", err.Message));
                }
                // Raised even after a failure, with a null name so every binding on this view
                // model refreshes.
                notify(null);
            });

        }

        public ButtonClickCommand updateSpectrumCmd { get; }
        public ButtonClickCommand closeCmd { get; }
        public ButtonClickCommand resetZoomCmd { get; }

        public ButtonClickCommand connectCmd { get; }
        public ButtonClickCommand writeCmd { get; }
        public ButtonClickCommand readCmd { get; }
        public ButtonClickCommand plusZeroOffset { get; }
        public ButtonClickCommand minusZeroOffset { get; }

        ICSVSaver icsvs;
        ICSVLoader icsvl;
        IParamSaver iprms;



        ILog log;
        _53 r53;
        _54 r54;
        _55 r55;
        _56 r56;
    }
}
