using System;
using System.IO;

namespace Demo_ADC.Tests
{
    /// <summary>
    /// Points the user's Documents folder at a fresh temporary home, where the program's storage
    /// classes write. Their paths are joined with backslashes, so on Linux each is one name there.
    /// </summary>
    internal static class Documents
    {
        static Documents()
        {
            var home = Path.Combine(Path.GetTempPath(), "Demo_ADC.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
        }

        public static string File(string path)
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + path;
        }
    }
}
