using System;
using lib5101NV035_evb;

namespace example
{
    /// <summary>
    /// Opens the board on the given port, prints its version, writes the CFG register and reads it
    /// back, captures words from one channel and prints a few.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: example <port>");
                return 1;
            }
            var adc = new AdcDevice();
            if (adc.open(args[0]) != 0)
            {
                Console.WriteLine("Не удалось открыть порт " + args[0]);
                return 1;
            }
            Console.WriteLine("version: " + adc.getVersion());
            adc.writeReg(1, 0x1, 0x138500);
            Console.WriteLine("CFG: 0x" + adc.readReg(1, 0x1).ToString("X6"));
            uint[] words = adc.getADCdata(64, 1, 1, 1);
            Console.WriteLine("words: " + words.Length);
            for (int i = 0; i < words.Length && i < 8; i++)
                Console.WriteLine("  0x" + words[i].ToString("X6"));
            adc.close();
            return 0;
        }
    }
}
