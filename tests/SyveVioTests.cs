/*
 * Tests the log reader, the recent-file list and the viewer's Main against files written to fresh
 * temporary folders, plus the XML helper's handling of empty input.
 */
namespace SyveVio.Tests
{
    using System;
    using System.IO;
    using Xunit;

    public class SyveVioTests
    {
        /// <summary>
        /// A fresh GUID-named folder per call keeps tests from sharing files or config.
        /// </summary>
        private static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ProcessFile_JoinsLinesIntoMessages()
        {
            string file = Path.Combine(NewTempDir(), "app.log");
            File.WriteAllLines(file, new[]
            {
                "text before the first dated line",
                "2026-12-01 10:00:00,000 INFO [main] App.Start - starting up",
                "    at a continuation line of more than 25 characters",
                "short line",
                "2026-12-01 10:00:00,040 DEBUG [main] App.Start - within the same time",
                "2026-12-01 10:00:00,120 WARN  [worker 1]  Db.Conn  - slow query",
            });

            var msgs = MsgReader.processFile(file, 100);

            Assert.Equal(2, msgs.Count);
            // Joined lines keep their leading spaces and are separated by Environment.NewLine.
            Assert.Equal(string.Join(Environment.NewLine, "starting up", "    at a continuation line of more than 25 characters", "short line", "within the same time"), msgs[0].Message);
            MSG msg = msgs[1];
            // The ID joins the file name and the 1-based line number of the dated header line.
            Assert.Equal("app.log6", msg.ID);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0, 120), msg.TS);
            // Surrounding spaces are trimmed from the category and the class, while the thread
            // keeps its brackets and inner space.
            Assert.Equal("WARN", msg.Kat);
            Assert.Equal("[worker 1]", msg.Thread);
            Assert.Equal("Db.Conn", msg.Klasse);
            Assert.Equal("slow query", msg.Message);
            Assert.Equal(file, msg.Source);
        }

        [Fact]
        public void RecentFiles_KeepsNewestTenAndSavesThem()
        {
            string dir = NewTempDir();
            var helper = new RecentFilesHelper(dir);
            Assert.True(File.Exists(Path.Combine(dir, "recent.conf")));

            // After eleven additions the list runs from f11 down to f2, since only ten are kept;
            // adding f5 again moves it to the front without a duplicate.
            for (int i = 1; i <= 11; i++)
            {
                helper.files.AddFile("f" + i);
            }
            helper.files.AddFile("f5");
            helper.saveRecentFiles();

            var expected = new[] { "f5", "f11", "f10", "f9", "f8", "f7", "f6", "f4", "f3", "f2" };
            Assert.Equal(expected, helper.files.GetFiles());
            // A second helper on the same folder reads the saved order back from disk.
            Assert.Equal(expected, new RecentFilesHelper(dir).files.GetFiles());
        }

        [Fact]
        public void Main_PrintsFilteredMessagesInTimeOrderThenListsRecentFiles()
        {
            string dir = NewTempDir();
            // On Unix, .NET resolves the application data folder from XDG_CONFIG_HOME, so Main's
            // config lands in the temp folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            Directory.CreateDirectory(Path.Combine(dir, "SyveVio"));
            var filter = new SourceFilter();
            filter.ExcludedClasses.Add("App.Noise");
            filter.ExcludedKategories.Add("ERROR");
            File.WriteAllText(Path.Combine(dir, "SyveVio", "filter.conf"), XMLHelper.Serialize(filter));
            string a = Path.Combine(dir, "a.log");
            string b = Path.Combine(dir, "b.log");
            File.WriteAllLines(a, new[]
            {
                "2026-12-01 10:00:00,000 INFO [main] App.Start - first",
                "2026-12-01 10:00:02,000 INFO [main] App.Noise - noise",
                "2026-12-01 10:00:03,000 INFO [main] App.Start - fourth",
            });
            File.WriteAllLines(b, new[]
            {
                "2026-12-01 10:00:01,000 WARN [io] Db.Conn - second",
                "2026-12-01 10:00:02,500 ERROR [io] Db.Conn - failed",
            });

            var output = new StringWriter();
            Console.SetOut(output);
            Program.Main(new[] { a, b });
            // The two files interleave by time. App.Noise is dropped by class and the ERROR line
            // by category, and the dash separator is not printed.
            Assert.Equal(new[]
            {
                "a.log1 2026-12-01 10:00:00,000 INFO [main] App.Start first",
                "b.log1 2026-12-01 10:00:01,000 WARN [io] Db.Conn second",
                "a.log3 2026-12-01 10:00:03,000 INFO [main] App.Start fourth",
            }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));

            output = new StringWriter();
            Console.SetOut(output);
            // b was added last, so it heads the newest-first list.
            Program.Main(new string[0]);
            Assert.Equal(new[] { b, a }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void XMLHelper_EmptyInput()
        {
            // Empty text yields a default filter, while whitespace passed to DeSerializeAtomic
            // throws FormatException.
            Assert.Empty(XMLHelper.DeSerialize<SourceFilter>("").ExcludedClasses);
            Assert.Throws<FormatException>(() => XMLHelper.DeSerializeAtomic<SourceFilter>(" "));
        }
    }
}
