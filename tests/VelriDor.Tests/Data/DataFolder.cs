using System;
using System.IO;
using Xunit;

namespace VelriDor.Tests.Data
{
    // Tests that touch the app's data folder (LocalApplicationData) or the device run one at a time, each in a fresh folder.
    [CollectionDefinition("data folder", DisableParallelization = true)]
    public class DataFolderCollection { }

    public static class DataFolder
    {
        /// <summary>
        /// Each call makes a new folder and points XDG_DATA_HOME, and with it LocalApplicationData
        /// on Unix, there. The variable is process-wide, which is why these tests run serially.
        /// </summary>
        public static string Fresh()
        {
            string dir = Path.Combine(Path.GetTempPath(), "velridor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            return dir;
        }
    }
}
