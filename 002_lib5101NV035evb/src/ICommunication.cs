using System;

namespace lib5101NV035_evb
{
    /// <summary>
    /// Интерфейс предназначен для описания протокола обмена модуля с ПК
    /// </summary>
    public interface ICommunication
    {
        /// <summary>
        /// функция открытия связи
        /// </summary>
        bool open();
        /// <summary>
        /// функция открытия связи по указанному порту
        /// </summary>
        bool open(string port);
        /// <summary>
        /// функция закрытия связи
        /// </summary>
        bool close();

        /// <summary>
        /// Number of bytes waiting to be read.
        /// </summary>
        int avaliable { get; }

        /// <summary>
        /// Функция записи сегмента данных через интерфейсный канал
        /// </summary>
        bool write(Byte[] data);
        /// <summary>
        /// Функция чтения сегмента данных через интерфейсный канал
        /// </summary>
        int read(Byte[] data, int timeout );

        /// <summary>
        /// Drop pending outgoing and incoming data respectively.
        /// </summary>
        void discardOut();
        void discardIn();
   }
}
