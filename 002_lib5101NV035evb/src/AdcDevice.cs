using System;
using System.IO.Ports;
using lib5101NV035_evb.commands;

namespace lib5101NV035_evb
{
    /// <summary>
    /// Front end for the board. It turns plain uint arguments into typed commands and maps boolean
    /// results to 0 or -1 codes.
    /// </summary>
    public class AdcDevice : IDevice
    {
        /// <summary>
        /// Every command and register built here sends through this single link.
        /// </summary>
        private ICommunication io;

        public AdcDevice()
        {
            // The link starts closed, so open must succeed before any command is sent.
            io = new SPComm();
        }

        /// <summary>
        /// Устанавливает соединение с устройством
        /// </summary>
        /// <param name="port">Имя COM-порта</param>
        /// <returns>В случае успешного подключения - 0, иначе - -1</returns>
        public int open(string port)
        {
            // The link swallows any exception from opening, so a busy or missing port only shows
            // up here as -1.
            if (!io.open(port))
            {
                return -1;
            }

            return 0;
        }
        /// <summary>
        /// Закрытие соединения с устройством
        /// </summary>
        /// <returns>В случае успешного закрытия подключения - 0, иначе - -1</returns>
        public int close()
        {
            // Returns -1 only when closing the port throws. Closing a link that is already closed,
            // or was never opened, returns 0.
            if (!io.close())
            {
                return -1;
            }

            return 0;
        }
        /// <summary>
        /// Выполняет тестовою команду Version
        /// </summary>
        /// <returns>Строку версии в случае удачи, иначе строку "error"</returns>
        public string getVersion()
        {
            var cmd = new lib5101NV035_evb.commands.Version(io);
            // This text stays as the result if execute throws, so callers check for "error"
            // instead of catching.
            var ver = "error";
            try
            {
                ver = cmd.execute();
            }
            catch
            {

            }
            return ver;
        }
        /// <summary>
        /// Выполняет команду ResetADC
        /// </summary>
        /// <param name="adcnum">Сброс регистров микросхемы 0 или 1</param>
        /// <returns>В случае успешного приема ответа на команду - 0, иначе - -1</returns>
        public int resetADC(uint adcnum)
        {
            // adcnum is cast to ADCNumber without a range check, so any value reaches the command.
            var cmd = new lib5101NV035_evb.commands.ResetADC(io, (ADCNumber)adcnum);
            if (!cmd.execute())
            {
                return -1;
            }

            return 0;
        }
        /// <summary>
        /// Выполняет команду GetADCData
        /// </summary>
        /// <param name="wordsnum">Количество 24-битных слов</param>
        /// <param name="wordlen">Режим: 0 - 24-битные слова; 1 - 16-битные слова</param>
        /// <param name="chnum">Номер канала (0-7)</param>
        /// <param name="adcnum">0 - ведущая микросхема; 1 - ведомая микросхема</param>
        /// <returns>Массив считанных данных</returns>
        public uint[] getADCdata(uint wordsnum, uint wordlen, uint chnum, uint adcnum)
        {
            // Any nonzero wordlen selects 16-bit words, not only 1.
            var len = wordlen == 0 ? WordLength._24bit : WordLength._16bit;
            // chnum is cast without checking the 0-7 range.
            var ch = (ChNumber)chnum;
            var num = (ADCNumber)adcnum;

            var cmd = new lib5101NV035_evb.commands.GetADCData(io, wordsnum, len, ch, num);
            // Exceptions from execute reach the caller here, unlike getVersion and testRate, which
            // catch them.
            return cmd.execute();
        }

        /// <summary>
        /// Выполняет команду StopDataADC
        /// </summary>
        /// <returns>В случае успешного приема ответа на команду - 0, иначе - -1</returns>
        public int stopDataADC()
        {
            var cmd = new lib5101NV035_evb.commands.StopDataADC(io);
            if (!cmd.execute())
            {
                return -1;
            }

            return 0;
        }
        /// <summary>
        /// Выполняет команду TestRate
        /// </summary>
        /// <returns>Возвращает целое 0, иначе -1</returns>
        public int testRate()
        {
            var cmd = new lib5101NV035_evb.commands.RateTest(io);
            // -1 is kept when execute throws. Otherwise the command's own integer is returned
            // unchanged.
            var res = -1;
            try
            {
                res = cmd.execute();
            }
            catch
            {
            }
            return res;
        }

        /// <summary>
        /// Выполняет команду getSDDEdata
        /// </summary>
        /// <param name="bytesnum">Количество байт</param>
        /// <param name="clk">Множитель частоты</param>
        /// <param name="chnum">Номер канала (0-7)</param>
        /// <param name="adcnum">0 - ведущий АЦП; 1-ведомый АЦП</param>
        /// <returns>Массив данных</returns>
        public byte[] getSDDEdata(uint bytesnum, uint clk, uint chnum, uint adcnum)
        {
            var ch = (ChNumber)chnum;
            var num = (ADCNumber)adcnum;

            // bytesnum and clk are passed through unchanged.
            var cmd = new GetSDDEData(io, bytesnum, clk, ch, num);
            return cmd.execute();
        }
        /// <summary>
        /// Выполняет команду StopDataSDDE
        /// </summary>
        /// <returns>В случае успешного приема ответа на команду - 0, иначе - -1</returns>
        public int stopDataSDDE()
        {
            var cmd = new lib5101NV035_evb.commands.StopDataSDDE(io);
            if (!cmd.execute())
            {
                return -1;
            }

            return 0;
        }
        /// <summary>
        /// Записывает регистр
        /// </summary>
        /// <param name="adcnum">0 - основная микросхема, 1 - ведущая</param>
        /// <param name="address">Адрес регистра</param>
        /// <param name="data">Данные</param>
        /// <returns>0 - в случае удачи, иначе - -1</returns>
        public int writeReg(uint adcnum, uint address, uint data)
        {
            // The address is cut to its low byte, so 0x105 becomes 0x05. The register write sends
            // only the low 24 bits of data.
            var cc = new registers.customReg((byte)address, (int)data, io);
            if (!cc.Write((ADCNumber)adcnum))
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Читает регистр
        /// </summary>
        /// <param name="adcnum">0 - основная микросхема, 1 - ведущая</param>
        /// <param name="address">Адрес регистра</param>
        /// <returns>Значение регистра, иначе - -1</returns>
        public int readReg(uint adcnum, uint address)
        {
            // Data is taken only from a reply that echoes the same chip number and address.
            var cc = new registers.customReg((byte)address, io);
            if (!cc.Read((ADCNumber)adcnum))
            {
                return -1;
            }
            return cc.Data;
        }
        /// <summary>
        /// Записывает регистр cо сбросом синхронных регистров, 
        /// посылает команду запуска и получает бинарные данные
        /// </summary>
        /// <param name="regaddr">Адрес регистра</param>
        /// <param name="regdata">Данные для записи</param>
        /// <param name="wordsnum">Число слов данных, которых ожидает получить хост</param>
        /// <param name="wordlen">Режим: 0 - 24-битные слова; 1 - 16-битные слова</param>
        /// <param name="chnum">Номер канала (0-7)</param>
        /// <param name="adcnum">0-основная микросхема; 1-ведомая микросхема</param>
        /// <returns>Массив считанных данных</returns>
        public uint[] getADCdata(uint regaddr, uint regdata, uint wordsnum, uint wordlen, 
            uint chnum, uint adcnum)
        {
            var len = wordlen == 0 ? WordLength._24bit : WordLength._16bit;
            var ch = (ChNumber)chnum;
            var num = (ADCNumber)adcnum;
            // One request carries both the register write and the capture, so the host needs no
            // separate writeReg before capturing.
            var cmd = new lib5101NV035_evb.commands.SetRegAndGetADCData(io, 
                wordsnum, len, ch, num, regaddr, regdata);
            return cmd.execute();
        }

        /// <summary>
        /// Выполняет команду GetADCData для всех 8 каналов
        /// </summary>
        /// <param name="wordsnum">Количество 24-битных слов</param>
        /// <param name="wordlen">Режим: 0 - 24-битные слова; 1 - 16-битные слова</param>
        /// <param name="adcnum">0 - ведущая микросхема; 1 - ведомая микросхема</param>
        /// <returns>Массив считанных данных</returns>
        public uint[] getADCdata(uint wordsnum, uint wordlen, uint adcnum)
        {
            var len = wordlen == 0 ? WordLength._24bit : WordLength._16bit;
            var num = (ADCNumber)adcnum;

            // There is no channel argument. GetAllChADCData covers all eight channels.
            var cmd = new lib5101NV035_evb.commands.GetAllChADCData(io, wordsnum, len, num);
            return cmd.execute();
        }

        /// <summary>
        /// Выполняет команду ToogleClkSource
        /// </summary>
        /// <param name="divider">Коэффициент деления делителя</param>
        /// <returns>В случае успешного приема ответа на команду - 0, иначе - -1</returns>
        public int toggleClkSource(uint divider)
        {
            // divider is passed through without a check.
            var cmd = new lib5101NV035_evb.commands.ToggleClkSource(io, divider);
            if (!cmd.execute())
            {
                return -1;
            }

            return 0;
        }
    }
}
