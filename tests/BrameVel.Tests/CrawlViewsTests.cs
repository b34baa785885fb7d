using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrameVel.BL.UrlImport;
using BrameVel.EtoFormGui.Forms;
using Eto.Forms;
using Eto.Headless;
using Xunit;

namespace BrameVel.Tests
{
    /// <summary>
    /// The crawl dialogs on the Eto stand-in.
    /// </summary>
    public class CrawlViewsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bv-crawlviews-" + Guid.NewGuid().ToString("N"));

        public CrawlViewsTests()
        {
            EtoSetup.Init();
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CsvImporterReadsQuotedFieldsAndRefusesAFileWithoutTheUrlColumn()
        {
            string file = Path.Combine(folder, "links.csv");
            File.WriteAllText(file, "\"Linking page\",Title\r\n\"http://example.com/a,b\",x\r\nhttp://example.com/c,\"say \"\"hi\"\"\"\r\n");
            List<LinksCsvDescriptor> providers = LinksCsvDescriptor.GetKnownProviders();
            using (var importer = new CsvUrlImporterForm { FilePath = file, CsvDescriptor = providers.Single(p => p.UrlColumnHeader == "Linking page") })
            {
                HeadlessLoop.Post(() => importer.DefaultButton.PerformClick());
                importer.ShowModal();
                Assert.Equal(DialogResult.Ok, importer.DialogResult);
                Assert.Equal(new[] { "http://example.com/a,b", "x" }, importer.CsvRows[1]);
                Assert.Equal("say \"hi\"", importer.CsvRows[2][1]);
            }
            using (var importer = new CsvUrlImporterForm { FilePath = file, CsvDescriptor = providers.Single(p => p.UrlColumnHeader == "URL") })
            {
                HeadlessLoop.Post(() =>
                {
                    importer.DefaultButton.PerformClick();
                    importer.Close();
                });
                importer.ShowModal();
                Assert.Equal(DialogResult.Cancel, importer.DialogResult);
                Assert.Null(importer.CsvRows);
            }
        }
    }
}
