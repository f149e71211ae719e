/*
 * Covers two static helpers of Log. RollLogFiles deletes files from a folder by their last-write
 * age. Lines sent to an added trace listener are filtered by the current level. Each test undoes
 * what it changes, deleting the temp folder or removing the listener and restoring the level,
 * because Log is static and shared across tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using ValreNex.OptionNavigator.CoreResources;
using Xunit;

namespace OptionsNavigator.Tests.CoreResources
{
    /// <summary>Start-up logging: the log folder is rolled and lines are kept by level.</summary>
    public class LogTests
    {
        [Fact]
        public void RollLogFilesDeletesOnlyFilesOlderThanTheDays()
        {
            // A unique temp folder, so that rolling cannot touch any other files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string old = Path.Combine(folder, "20200101-DO.log");
                string recent = Path.Combine(folder, "today-DO.log");
                File.WriteAllText(old, "old");
                File.WriteAllText(recent, "new");
                // Age is set through the last-write time, not the file names: 8 days is past the
                // limit of 7, and 6 days is within it.
                File.SetLastWriteTime(old, DateTime.Now.AddDays(-8));
                File.SetLastWriteTime(recent, DateTime.Now.AddDays(-6));

                // With 7 days, only the file written 8 days ago is expected to go.
                Log.RollLogFiles(folder, 7);

                Assert.False(File.Exists(old));
                Assert.True(File.Exists(recent));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void VerboseLineIsWrittenOnlyAtVerboseLevel()
        {
            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            // The level is saved so that the finally block can restore it for later tests.
            TraceLevel before = Log.GetLevel();
            Log.AddListener(listener);
            try
            {
                Log.SetLevel(TraceLevel.Info);
                // This line is written while the level is Info, so it must be dropped.
                Log.Verbose("first detail");
                Log.Info("first info");
                Log.SetLevel(TraceLevel.Verbose);
                Log.Verbose("second detail");

                string text = writer.ToString();
                Assert.DoesNotContain("first detail", text);
                // Written lines are expected to carry their level as a prefix, as in "Info: ".
                Assert.Contains("Info: first info", text);
                Assert.Contains("Verbose: second detail", text);
            }
            finally
            {
                Log.RemoveListener(listener);
                Log.SetLevel(before);
            }
        }
    }
}
