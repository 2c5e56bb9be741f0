/*
 * Merges the messages of the given log files into one time-ordered listing, skips any that the
 * user's filter.conf excludes, and remembers the files read. With no files it prints that recent
 * list instead. Both files sit in a SyveVio folder under the per-user application data directory.
 */
namespace SyveVio
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class Program
    {
        /// <summary>
        /// SyveVio [-t MS] [FILE...]: without FILE lists the recent files, newest first; with FILEs
        /// prints their messages in time order, less those that filter.conf excludes.
        /// </summary>
        public static void Main(string[] args)
        {
            // On Unix, .NET takes this folder from XDG_CONFIG_HOME when that variable is set, and
            // the tests rely on this to redirect it.
            string confDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "SyveVio");
            Directory.CreateDirectory(confDir);
            RecentFilesHelper recent = new RecentFilesHelper(confDir);
            string filterFile = Path.Combine(confDir, "filter.conf");
            // A missing filter.conf is written with an empty default filter, so the first run
            // excludes nothing and leaves a file to edit.
            if (!File.Exists(filterFile))
            {
                File.WriteAllText(filterFile, XMLHelper.Serialize(new SourceFilter()));
            }
            SourceFilter filter = XMLHelper.DeSerialize<SourceFilter>(File.ReadAllText(filterFile));

            int sameTimeValue = 0;
            int first = 0;
            // A lone -t with no value is taken as a file name, and a non-numeric value makes
            // int.Parse throw.
            if (args.Length > 1 && args[0] == "-t")
            {
                sameTimeValue = int.Parse(args[1]);
                first = 2;
            }
            // When no file arguments are given, including just -t MS, the recent files are listed
            // and nothing is read.
            if (args.Length == first)
            {
                foreach (string fileName in recent.files.GetFiles())
                {
                    Console.WriteLine(fileName);
                }
                return;
            }

            List<MSG> msgs = new List<MSG>();
            foreach (string arg in args.Skip(first))
            {
                // Full paths let a file given by relative and absolute names map to one recent
                // entry.
                string fullPath = Path.GetFullPath(arg);
                msgs.AddRange(MsgReader.processFile(fullPath, sameTimeValue));
                recent.files.AddFile(fullPath);
            }
            recent.saveRecentFiles();

            // OrderBy is a stable sort, so messages of the same time keep their file's order.
            foreach (MSG msg in msgs.OrderBy(x => x.TS))
            {
                // A message is dropped if any one of these four fields appears in its exclusion
                // list.
                if (filter.ExcludedHeadLines.Contains(msg.Msg1stL) || filter.ExcludedSourceFiles.Contains(msg.Source)
                    || filter.ExcludedClasses.Contains(msg.Klasse) || filter.ExcludedKategories.Contains(msg.Kat))
                {
                    continue;
                }
                Console.WriteLine($"{msg.ID} {msg.TS:yyyy-MM-dd HH:mm:ss,fff} {msg.Kat} {msg.Thread} {msg.Klasse} {msg.Message}");
            }
        }
    }
}
