/*
 * Opens the project dialog under the German UI culture and checks that its title and radio-button
 * texts come from the German resources.
 */
using System.Globalization;
using System.Linq;
using BrameVel.WinFormGui.Helpers;
using Eto.Forms;
using Xunit;
using StartProjectForm = BrameVel.EtoFormGui.FrameworkForms.StartProjectForm;

namespace BrameVel.Tests
{
    /// <summary>
    /// The German texts: the satellite resources the build puts beside the program.
    /// </summary>
    public class LanguageTests
    {
        [Fact]
        public void InGermanTheProjectDialogShowsGermanTexts()
        {
            EtoSetup.Init();
            // The dialog is made inside the culture island so its texts are read in German, and it
            // is disposed before the culture is restored.
            using (new CultureUIIsland(new CultureInfo("de")))
            using (var dialog = new StartProjectForm())
            {
                Assert.Equal("Ein Projekt wählen", dialog.Title);
                Assert.Equal(new[] { "Ein neues Projekt anlegen:", "Ein vorhandenes Projekt öffnen:" }, dialog.Children.OfType<RadioButton>().Select(r => r.Text));
            }
        }
    }
}
