using System;
using System.Linq;
using System.Windows.Forms;
using ClassViewer;
using Xunit;

namespace Tests
{
    public class ClassViewerTests
    {
        /// <summary>
        /// Form1 searches every assembly loaded in its domain, as the program does alone; the
        /// test's own domain holds WPF assemblies that Mono cannot load the types of.
        /// </summary>
        static string[][] Search(params string[] patterns)
        {
            // The new domain loads the test's assemblies from the same folder.
            AppDomain domain = AppDomain.CreateDomain("ClassViewer", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                // Patterns go in and results come back through domain data.
                domain.SetData("patterns", patterns);
                domain.DoCallBack(SearchInForm);
                return (string[][])domain.GetData("found");
            }
            finally
            {
                // Unloading runs even when the search throws.
                AppDomain.Unload(domain);
            }
        }

        static void SearchInForm()
        {
            var patterns = (string[])AppDomain.CurrentDomain.GetData("patterns");
            using (var form = new Form1())
            {
                form.Show();
                TextBox pattern = form.Controls.OfType<TextBox>().Single();
                ListBox found = form.Controls.OfType<ListBox>().Single();
                // ToArray runs every search before the form is disposed.
                AppDomain.CurrentDomain.SetData("found", patterns.Select(text =>
                {
                    pattern.Text = text;
                    return found.Items.Cast<string>().ToArray();
                }).ToArray());
            }
        }

        [Fact]
        public void ListsTypesAndMembersForAPattern()
        {
            string[][] found = Search("System.Text.StringBuilder", "String Split(Char):String");

            Assert.Equal(new[] { "System.Text.StringBuilder" }, found[0]);
            // Members are listed with array types spelled out, as in Char[] and String[].
            Assert.Contains("System.String Split(Char[] ):String[]", found[1]);
            Assert.All(found[1], item => Assert.Contains(" Split(Char", item));
        }
    }
}
