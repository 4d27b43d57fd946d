using System;

namespace lib5101NV035_evb
{
    /// <summary>
    /// описание функционала АЦП  - устройства
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// функция открытия связи с модулем
        /// </summary>
        int open(string port);
        /// <summary>
        /// функция закрытия связи с модулем
        /// </summary>
        int close();
        /// <summary>
        /// функция получения версии прошивки в АЦП
        /// </summary>
        String getVersion();
        /// <summary>
        /// Resets the given converter module; returns a status code.
        /// </summary>
        int resetADC(uint adcnum);
        /// <summary>
        /// функция для получения данных с 1-го канала АЦП
        /// </summary>
        /// <param name="wordsnum"> кол-во 24-битных слов </param>
        uint[] getADCdata(uint wordsnum, uint wordlen, uint chnum, uint adcnum);
        /// <summary>
        /// Ends the sample stream; returns a status code.
        /// </summary>
        int stopDataADC();

        /// <summary>
        /// функция для получения данных с канала SDDE
        /// bytesnum - указанный размер выборки
        /// clk - делитель опорного сигнала тактирования АЦП
        /// adcnum - номер модуля АЦП
        /// возвращает массив байт с данными SDDE выборки из АЦП
        /// </summary>
        byte[] getSDDEdata(uint bytesnum, uint clk, uint chnum, uint adcnum);
        /// <summary>
        /// Ends the serial diagnostic stream; returns a status code.
        /// </summary>
        int stopDataSDDE();

        /// <summary>
        /// функция чтения АЦП с записью данных в регистр данных
        /// начиная с 9-го слова пишет данные в регистр данных с заданным адресом
        /// после получения 17-го слова переключает режим записи с регистра данных на 
        /// регистр управления
        /// </summary>
        /// <param name="regaddr"> 0-3-й байт регистра - адрес, 4-7-й - записываемые данные</param>
        /// <param name="wordsnum"> 0-3-й байт - кол-во 24-битных слов</param>
        /// <param name="wordlen"> 4-7-й байт</param>
        /// <param name="chnum">  8-11-й байт</param>
        /// <param name="adcnum">   12-15-й байт</param>
        uint[] getADCdata(uint regaddr, uint regdata, uint wordsnum, uint wordlen, uint chnum, uint adcnum);
        
        /// <summary>
        /// Reads data from all channels of the given converter, so no channel number is taken.
        /// </summary>
        uint[] getADCdata(uint wordsnum, uint wordlen, uint adcnum);
        /// <summary>
        /// функция чтения указанного регистра указанного модуля АЦП
        /// возвращает значение регистра в случае удачного взаимодействия с модулем, или код ошибки в случае ошибки
        /// </summary>
        /// <param name="address"> адрес регистра</param>
        /// <param name="adcnum">номер модуля АЦП</param>
        /// <returns>код ответа в случае удачного взаимодействия или код ошибки</returns>
        int readReg(uint adcnum, uint address);
        /// <summary>
        /// функция записи данных в регистр АЦП модуля
        /// </summary>
        /// <param name="address"> адрес регистра</param>
        /// <param name="data">  записываемые данные в регистр</param>
        /// <param name="adcnum">номер модуля АЦП</param>
        /// <returns>в случае успеха 0 если неуспешно - код ошибки</returns>
        int writeReg(uint adcnum, uint address, uint data);
    }
}
