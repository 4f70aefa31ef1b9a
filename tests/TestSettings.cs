using System;
using System.IO;
using Xunit;

// every test points the data folder (QH360_DATA_DIR) at a temporary folder of its own, so they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QH360Enterprise.Tests
{
    internal static class TestSettings
    {
        /// <summary>
        /// a new empty data folder for this test
        /// </summary>
        internal static string NewDataFolder()
        {
            string aFolder = Path.Combine(Path.GetTempPath(), "qh360-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(aFolder);
            Environment.SetEnvironmentVariable("QH360_DATA_DIR", aFolder);
            return aFolder;
        }
    }
}
