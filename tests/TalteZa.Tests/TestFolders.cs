using System;
using System.Collections.Generic;
using System.IO;

namespace TalteZa.Tests
{
    /// <summary>The folders of the tests' databases. Work a test started may still read the app's databases after the test
    /// (a view built, a list loaded in the background), and a folder deleted under it shows the app's error window in the
    /// next test: a folder is deleted once two later tests have left theirs (the tests after it have pointed the app's
    /// databases at their own), and the last ones when the test run ends.</summary>
    internal static class TestFolders
    {
        private static readonly Queue<string> s_left = new Queue<string>();

        static TestFolders() => AppDomain.CurrentDomain.ProcessExit += (s, e) =>
        {
            lock (s_left)
                while (s_left.Count > 0)
                    Delete(s_left.Dequeue());
        };

        public static void Leave(string folder)
        {
            lock (s_left)
            {
                s_left.Enqueue(folder);
                while (s_left.Count > 2)
                    Delete(s_left.Dequeue());
            }
        }

        private static void Delete(string folder)
        {
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
