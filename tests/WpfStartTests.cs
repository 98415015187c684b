using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using Xunit;

namespace Tests
{
    public class WpfStartTests
    {
        /// <summary>
        /// Folder and assembly names differ for some parts, and two folders both build
        /// WpfApplication18.
        /// </summary>
        [Theory]
        [InlineData("WpfApplication3", "WpfApplication3")]
        [InlineData("003_WpfApplication18", "WpfApplication18")]
        [InlineData("WpfApplication19", "WpfApplication19")]
        [InlineData("WpfApplication4", "WpfApplication4")]
        [InlineData("WpfApplication16", "WpfApplication16")]
        [InlineData("LevelEditor3", "LevelEditor3")]
        [InlineData("012_WpfApplication18", "WpfApplication18")]
        [InlineData("WpfApplication33", "WpfApplication33")]
        [InlineData("018_SpaceGame", "SpaceGame")]
        public void TheStartWindowIsWhereStartupUriLooks(string part, string name)
        {
            // Each App.xaml says StartupUri="Window1.xaml", which WPF looks up at the root of the assembly's resources.
            Assembly exe = Assembly.LoadFile(Path.Combine(Parts.Root, part, "bin", "Debug", name + ".exe"));
            var keys = new List<string>();
            // WPF stores compiled XAML in the name.g.resources resource under lowercase keys, with
            // .xaml changed to .baml.
            using (var reader = new ResourceReader(exe.GetManifestResourceStream(name + ".g.resources")))
                foreach (DictionaryEntry entry in reader) keys.Add((string)entry.Key);
            // The key is matched exactly, so a window stored in a subfolder would have a different
            // key and fail.
            Assert.Contains("window1.baml", keys);
        }
    }
}
