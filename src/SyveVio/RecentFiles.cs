/*
 * Keeps up to ten recently used file names and stores them as XML in recent.conf inside a
 * configuration directory. RecentFilesHelper loads the list when it is constructed and creates the
 * file with an empty list if none exists. saveRecentFiles writes the list back.
 */
namespace SyveVio
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    [Serializable]
    public class RecentFiles
    {
        public List<string> FileNames { get; set; }

        public RecentFiles()
        {
            FileNames = new List<string>();
        }

        /// <summary>
        /// Adding a name that is already present moves it to the end. If ten names are already
        /// held, the oldest one at index 0 is dropped first, so the list never exceeds ten.
        /// </summary>
        public void AddFile(string filename)
        {
            if (FileNames.Contains(filename))
            {
                FileNames.Remove(filename);
            }
            if (FileNames.Count> 9)
            {
                FileNames.RemoveAt(0);
            }
            FileNames.Add(filename);
        }

        public List<string> GetFiles()
        {
            // Returns a copy with the newest name first, so changes to the copy leave FileNames
            // untouched.
            List<string> tmpList = new List<string>(FileNames);
            tmpList.Reverse();
            return tmpList;
        }
    }

    public class RecentFilesHelper
    {
        public RecentFiles files;

        private string ConfDir { get; set; }

        public RecentFilesHelper(string configDir)
        {
            ConfDir = configDir;
            loadRecentFiles();
        }

        public void loadRecentFiles()
        {
            var fn = Path.Combine(ConfDir, "recent.conf");
            if (File.Exists(fn))
            {
                files = XMLHelper.DeSerialize<RecentFiles>(File.ReadAllText(fn));
            }
            else
            {
                files = new RecentFiles();
                File.WriteAllText(fn, XMLHelper.Serialize(files));
            }
        }

        public void saveRecentFiles()
        {
            var fn = Path.Combine(ConfDir, "recent.conf");
            File.WriteAllText(fn, XMLHelper.Serialize(files));
        }


    }
}
