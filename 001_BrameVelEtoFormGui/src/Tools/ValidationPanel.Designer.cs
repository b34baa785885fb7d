using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.DataGridViewEx;
using BrameVel.EtoFormGui.Forms;

namespace BrameVel.EtoFormGui.Tools
{
    public partial class ValidationPanel
    {
        CustomImageLinkButton tsBtnErrors;
        CustomImageLinkButton tsBtnWarnings;
        CustomImageLinkButton tsBtnInfo;

        Label tsLabelIssuesFound;
        TextBox tsTxtIssuesFound;

        Label tsLabelRows;
        TextBox tsTxtRows;

        Label tsLblPageUrls;
        TextBox tsTxtPageUrls;

        Label tsLblSize;
        TextBox tsTxtSize;

        Label tsLblPageType;
        TextBox tsTxtPageType;

        CustomImageLinkButton tsBtnValidate;

        DataGridViewExView dataGrid;

        private GridColumnEx colIcon;
        private GridColumnEx colSeverity;
        private GridColumnEx colFirstOccurrenceLineNumber;
        private GridColumnEx colFirstOccurrenceLinePosition;

        private GridColumnEx colCount;
        private GridColumnEx colMessage;

        void InitializeComponent()
        {
            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(new StackLayout // Statistics
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Spacing = 6,
                        Items =
                        {
                            new StackLayoutItem((tsBtnErrors = new CustomImageLinkButton { Size = new Size(140, 22), Padding = 2, Spacing = 5, IsLink = false, Selected = true, ImageActive = bmpErrors, BackgroundColorActive = Color.FromArgb(127, 157, 185), BackgroundColorPressed = Color.FromArgb(197, 228, 108)}), false),
                            new StackLayoutItem((tsBtnWarnings = new CustomImageLinkButton { Size = new Size(140, 22), Padding = 2, Spacing = 5, IsLink = false, Selected = true, ImageActive = bmpWarnings, BackgroundColorActive = Color.FromArgb(127, 157, 185)  , BackgroundColorPressed = Color.FromArgb(197, 228, 108)}), false),
                            new StackLayoutItem((tsBtnInfo = new CustomImageLinkButton { Size = new Size(140, 22), Padding = 2, Spacing = 5, IsLink = false, Selected = true, ImageActive = bmpInfo, BackgroundColorActive = Color.FromArgb(127, 157, 185), BackgroundColorPressed = Color.FromArgb(197, 228, 108)}), false),

                            new StackLayoutItem(tsLabelIssuesFound = new Label(), false),
                            new StackLayoutItem(tsTxtIssuesFound = new TextBox() { ReadOnly = true, Width = 50, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center}, false),
                            new StackLayoutItem(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 }, false),
                            new StackLayoutItem( tsLabelRows = new Label(), false),
                            new StackLayoutItem(tsTxtRows = new TextBox() { ReadOnly = true, Width = 50, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, false),
                            new StackLayoutItem(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 }, false),
                            new StackLayoutItem( tsLblSize = new Label(), false),
                            new StackLayoutItem(tsTxtSize = new TextBox() { ReadOnly = true, Width = 50, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center }, false),

                            new StackLayoutItem(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 }, false),
                            new StackLayoutItem( tsLblPageUrls = new Label(), false),
                            new StackLayoutItem(tsTxtPageUrls = new TextBox() {ReadOnly = true, Width = 100, BackgroundColor = SystemColors.Control}, false),

                            new StackLayoutItem(new ImageView { Image = bmpToolbarSeparator, Width = 11, Height = 22 }, false),
                            new StackLayoutItem( tsLblPageType = new Label(), false),
                            new StackLayoutItem(tsTxtPageType = new TextBox() {ReadOnly = true, Width = 100, BackgroundColor = SystemColors.Control, TextAlignment = TextAlignment.Center}, false),
                            new StackLayoutItem((tsBtnValidate = new CustomImageLinkButton { Size = new Size(140, 22), Padding = 2, Spacing = 5, IsLink = false, Selected = true, ImageActive = bmpValidate, BackgroundColorActive = Color.FromArgb(127, 157, 185), BackgroundColorPressed = Color.FromArgb(197, 228, 108)}), false),
                            null
                        }}
                    , false),
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(dataGrid = new DataGridViewExView(), VerticalAlignment.Stretch, true),
                        }
                    }, VerticalAlignment.Stretch, true)
                }
            };
        }
    }
}
