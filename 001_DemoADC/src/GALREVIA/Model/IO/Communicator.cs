/*
 * Drives one FTDI USB device that fronts an FPGA, which relays 24-bit SPI frames to the
 * converter's registers and streams sample data back. Every command is packed by writeFPGA into
 * one five-byte frame: an FPGA register write, an SPI register access or a sample request. SPI
 * accesses and sample requests purge the receive buffer before reading the reply. Open must
 * succeed first, since WriteSPI, ReadSPI and GetSamples throw CommunicatorException while the
 * device is closed.
 */
using System;
using System.Linq;
using System.Threading;

using Demo_ADC.Common.Loggers;
using Demo_ADC.Common.MVVM.ViewModels;
using Demo_ADC.GALREVIA.registers;

using FTD2XX_NET;

namespace Demo_ADC.GALREVIA.Model.IO
{
    public class Communicator : BaseVM, ICommunicator
    {
        private const string DEV_DESCRIPTOR = "FENBEVEL DEMO A";

        /// <summary>
        /// FPGA-side register addresses; writeFPGA keeps only their low six bits.
        /// </summary>
        public enum FPGARegs : byte
        {
            control = 0x00,
            spi_tx = 0x01,
            spi_div = 0x02,
            samples_number = 0x03
        }

        private FTDI device;
        private ILog log;
        private Boolean connected;
        public bool IsConnected
        {
            get => connected;
            set
            {
                connected = value;
                notify();
            }
        }

        public Communicator(ILog log)
        {
            this.log = log;
            device = new FTDI();
            IsConnected = false;
        }

        /// <summary>
        /// Frames a write as 0x80 combined with the six-bit address, then bits 23..0 of data in
        /// four six-bit groups, most significant first; higher bits are dropped. For example data
        /// 0x0105 yields 0x00, 0x00, 0x04, 0x05. A failed or short write throws.
        /// </summary>
        private void writeFPGA(byte addr, int data)
        {
            byte[] d = new byte[5];
            d[0] = (byte)(0x80 | (addr & 0x3F));
            d[1] = (byte)((data >> 18) & 0x3F);
            d[2] = (byte)((data >> 12) & 0x3F);
            d[3] = (byte)((data >> 6) & 0x3F);
            d[4] = (byte)((data >> 0) & 0x3F);

            UInt32 bw = 0;
            var status = device.Write(d, d.Length, ref bw);

            if (status != FTDI.FT_STATUS.FT_OK || bw < d.Length)
                throw new CommunicatorException("Не удалось записать данные");
        }

        // Подключает класс Communicator к устройству ДПА при помощи интерфейса SPI (при помощи библиотеки FTD2XX_NET)
        public void Open()
        {
            // A second Open closes the current session first so the device can be reopened; so
            // does an Open after one that failed once the device was opened.
            if(IsConnected == true || device.IsOpen)
            {
                IsConnected = false;
                Close();
            }
            
            // The count is checked before the status, so zero devices is reported as no device
            // connected even when the call itself failed.
            UInt32 count = 0;
            var status = device.GetNumberOfDevices(ref count);
            if (count < 1) throw new CommunicatorException("Нет подключенных устройств");
            if (status != FTDI.FT_STATUS.FT_OK) throw new CommunicatorException("Не удалось определить количество подлюченных устройств");

            var device_lst = new FTDI.FT_DEVICE_INFO_NODE[count];
            status = device.GetDeviceList(device_lst);
            if (status != FTDI.FT_STATUS.FT_OK) throw new CommunicatorException("Не удалось получить список подключенных устройств");

            int i = 0;
            foreach (var item in device_lst)
            {
                log.Debug = $"Устройство {++i}:";
                log.Debug = $"Desc={item.Description}";
                log.Debug = $"ID={item.ID}";
                log.Debug = "\n";
            }

            // An absent device is reported here, before any open is attempted, by matching the
            // same descriptor that OpenByDescription uses.
            var d = device_lst.FirstOrDefault(x => x.Description.Equals(DEV_DESCRIPTOR));
            if (d == null)
                throw new CommunicatorException("Устройство не обнаружено");

            status = device.OpenByDescription(DEV_DESCRIPTOR);
            if (status != FTDI.FT_STATUS.FT_OK) throw new CommunicatorException("Не удалось подключиться к устройству");

            // Statuses are ORed and FT_OK is zero, so any failing call makes the result non-OK,
            // though the combined code no longer names which call failed. The bit mode is reset,
            // then set to synchronous FIFO.
            status = device.SetBitMode(0xFF, 0x00) | device.SetBitMode(0xFF, 0x40);
            if (status != FTDI.FT_STATUS.FT_OK) throw new CommunicatorException("Не удалось сконфигурировать устройство");

            status = device.SetLatency(0x02) | device.InTransferSize(64000) | device.SetFlowControl(FTDI.FT_FLOW_CONTROL.FT_FLOW_RTS_CTS, 0x10, 0x13);
            if (status != FTDI.FT_STATUS.FT_OK) throw new CommunicatorException("Не удалось сконфигурировать устройство");

            // FPGA control and SPI divider writes come first, then SPI writes to CLK_CTRL, MUX and
            // R_CNTRL with 10 ms pauses. The R_CNTRL value matches the default the R_CNTRL class
            // loads.
            writeFPGA((byte)FPGARegs.control, 0x0105);
            Thread.Sleep(10);
            writeFPGA((byte)FPGARegs.control, 0x011A);
            writeFPGA((byte)FPGARegs.spi_div, 0x1e);
            Thread.Sleep(10);
            WriteSPI((byte)Address.CLK_CTRL, 0x800);
            Thread.Sleep(10);
            WriteSPI((byte)Address.MUX, 0x87ff);
            Thread.Sleep(10);
            WriteSPI((byte)Address.R_CNTRL, 0x61c8);
            Thread.Sleep(10);
            // Reached only after every step succeeded; an exception above leaves IsConnected
            // false.
            IsConnected = true;
        }

        // Записывает в ДПА по интерфейсу SPI один 16-битный регистр
        // addr – 7-битный адрес регистра 
        // data – 16-битное слово
        public void WriteSPI(byte addr, UInt16 data)
        {
            if (device.IsOpen == false) throw new CommunicatorException("Устройство не подключено");

            // Builds the 24-bit SPI frame with the address in bits 16..23 and data in bits 0..15,
            // e.g. addr 0x01 and data 0x61C8 give 0x0161C8.
            int bw = ((addr << 16) | data);
            // Emptying the receive buffer first means the two bytes read below answer this frame;
            // their content and the read status are not checked.
            device.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
            writeFPGA((byte)FPGARegs.spi_tx, bw);

            byte[] nack = new byte[2];
            UInt32 nack_count = 0;
            device.Read(nack, 2, ref nack_count);
            return;
        }

        // Читает из ДПА по интерфейсу SPI один 16-битный регистр
        // addr – 7-битный адрес регистра 
        public ushort ReadSPI(byte addr)
        {
            if (device.IsOpen == false) throw new CommunicatorException("Устройство не подключено");

            // Bit 7 of the address byte marks a read and the data bits are zero, e.g. addr 0x01
            // gives 0x810000.
            int bw = (0x80 | addr) << 16;
            device.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
            writeFPGA((byte)FPGARegs.spi_tx, bw);

            byte[] ret = new byte[2];
            UInt32 count = 0;
            var status = device.Read(ret, (uint)ret.Length, ref count);
            if (status != FTDI.FT_STATUS.FT_OK) throw new CommunicatorException("Не удалось прочесть данные");

            // The reply is big-endian: bytes 0x61, 0xC8 return 0x61C8.
            return (ushort)(ret[0] << 8 | ret[1]);
        }

        // Закрывает соединение с устройством ДПА
        public void Close()
        {
            device?.Close();
            IsConnected = false;
        }

        // sample_number – количество q выборок, которые Communicator должен передать Core’у
        // В массиве возвращает q выборок, переданных с ДПА на Communicator
        public double[] GetSamples(int n)
        {
            if (device.IsOpen == false) throw new CommunicatorException("Устройство не подключено");

            device.Purge(FTDI.FT_PURGE.FT_PURGE_RX);
            // n travels as an FPGA register value, so only its low 24 bits reach the device.
            writeFPGA((byte)FPGARegs.samples_number, n);

            // Each sample takes three bytes, so a 1536-byte chunk holds 512 samples; chunks rounds
            // down, e.g. n = 1024 reads 2 chunks.
            int chunk = 1536;
            int chunks = (3 * n) / chunk;
            byte[] rx_samples = new byte[chunk];
            double[] tmp = new double[n];

            UInt32 count = 0;
            UInt32 read_count = 0;

            int j = 0;
            for (int i = 0; i < chunks; i++)
            {
                read_count = 0;
                var status = device.Read(rx_samples, (uint)rx_samples.Length, ref read_count);
                // A short read counts as a failure, the same as a non-OK status.
                if (status != FTDI.FT_STATUS.FT_OK || read_count < rx_samples.Length)
                    throw new CommunicatorException("Не удалось прочесть данные");

                for (int k = 0; k < rx_samples.Length / 3; k++)
                {
                    byte d0 = rx_samples[k * 3 + 0];
                    byte d1 = rx_samples[k * 3 + 1];
                    byte d2 = rx_samples[k * 3 + 2];

                    // Only the second and third bytes form the 16-bit sample; the first byte of
                    // each triple is dropped.
                    tmp[j++] = (d1 << 8) | d2;
                }

                count += read_count;
            }

            return tmp;
        }
    }

    public class CommunicatorException : Exception
    {
        public CommunicatorException(string message) : base(message) { }
    }
}
