using System.IO;
using System.Reflection;

namespace SPO.Tests
{
    /// <summary>
    /// The program finds its data folders beside the entry assembly. Under `dotnet test` the entry
    /// assembly is the test host, so the folders built into the test output are copied there.
    /// </summary>
    static class EntryAssemblyFiles
    {
        static readonly object sync = new object();

        public static string Dir => Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        public static string Ensure(string folder)
        {
            var target = Path.Combine(Dir, folder);
            var source = Path.Combine(Path.GetDirectoryName(typeof(EntryAssemblyFiles).Assembly.Location), folder);
            lock (sync)
                if (!string.Equals(Path.GetFullPath(target), Path.GetFullPath(source)))
                    foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                    {
                        var copy = Path.Combine(target, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar));
                        Directory.CreateDirectory(Path.GetDirectoryName(copy));
                        File.Copy(file, copy, true);
                    }
            return target;
        }
    }
}
