using Eto.Forms;
using Eto.Drawing;
using System.ComponentModel;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;


namespace BrameVel.EtoFormGui.Tools
{
    partial class LangDirectivesWindow
    {
        Label tsLblPageUrl;
        TextBox tsTxtPageUrl;
        GridColumnEx colSelfReferringHrefLang;
        GridColumnEx colHtmlLanguage;
        GridColumnEx colMetaLanguage;
        GridColumnEx colHttpLanguage;
        GridColumnEx colDetectedLanguageTitle;
        GridColumnEx colDetectedLanguageDescription;
        GridColumnEx colDetectedLanguageContent;
        GridColumnEx colContentSample;
        DataGridViewExView dataGrid;

        private void InitializeComponent()
        {

            tsLblPageUrl = new Label();
            tsTxtPageUrl = new TextBox { ReadOnly = true };
            tsTxtPageUrl.BackgroundColor = SystemColors.Control;

            dataGrid = new DataGridViewExView();
            

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6,
                Spacing = 6,

                Items = {          
                        new StackLayoutItem(new StackLayout
                        {
                            Orientation = Orientation.Horizontal,
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            VerticalContentAlignment = VerticalAlignment.Center,
                            Spacing = 6,
                            Items =
                            {
                                new StackLayoutItem(tsLblPageUrl, false),
                                new StackLayoutItem(tsTxtPageUrl, true),

                            }
                        }, false),

                        new StackLayoutItem(new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,

                            Items =
                            {
                                new StackLayoutItem(dataGrid,  VerticalAlignment.Stretch, true),                                                              
                            }
                        },(VerticalAlignment?)null, true)
                }
            };
        }
    }
}
