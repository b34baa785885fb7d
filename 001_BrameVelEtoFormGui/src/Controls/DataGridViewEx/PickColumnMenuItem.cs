/*
 * Holds a grid column's entry for the column-picker menu and keeps that column's header and
 * tooltip in step with resource text. Instance_LanguageChanged gets text through the overridable
 * GetHeaderText and GetToolTip, then sets Text and the column tooltip. On WPF it also pads the
 * header with leading spaces, wrapping at word breaks, so each line sits roughly centred in the
 * column width. GetFiller builds that padding by measuring spaces in the system menu font.
 */
using System;
using System.ComponentModel;
using System.Security;
using BrameVel.EtoFormGui.Helpers;

namespace BrameVel.EtoFormGui.Controls.DataGridViewEx
{
    
    public class PickColumnMenuItem
    {
        Type resourceClass;
        string resourceName;
        bool hasHeader;
        bool hasTooltip;
        GridColumnEx column;


        public string Text { get; set; }
        public string ToolTip { get; set; }

        public PickColumnMenuItem(GridColumnEx column, Type resourceClass, string resourceName, bool hasHeader, bool hasTooltip, bool selected)
        {
            this.column = column;
            this.resourceClass = resourceClass;
            this.resourceName = resourceName;
            this.hasHeader = hasHeader;
            this.hasTooltip = hasTooltip;

            // Running the handler here gives Text, the tooltip and the header their values before
            // the item is used.
            Instance_LanguageChanged(this, EventArgs.Empty);
          
        }

        public GridColumnEx Column
        {
            get { return column; }
        }

        protected void Instance_LanguageChanged(object sender, EventArgs e)
        {
            var headerText = GetHeaderText();
            Text = headerText;

            var toolTip = GetToolTip();

            // When both texts exist, the tooltip shows the header and the tooltip text on two
            // lines. Otherwise it uses whichever one exists, and it is cleared when both are
            // empty.
            if(!String.IsNullOrEmpty(headerText) && !String.IsNullOrEmpty(toolTip))
            {
                column.ToolTip = $"{headerText}{Environment.NewLine}{toolTip}";
            }
            else
            if (!String.IsNullOrEmpty(headerText))
            {
                column.ToolTip = headerText;
            }
            else if (!String.IsNullOrEmpty(toolTip))
            {
                column.ToolTip = toolTip;
            }
            else
            {
                column.ToolTip = null;
            }


            // Only WPF gets padded, wrapped header text; other platforms receive the header
            // unchanged. The 10 units of padding are kept free when fitting text to the column
            // width.
            if (Eto.Platform.Instance.IsWpf)
            {

                var textLength = (int)Eto.Drawing.SystemFonts.Menu().MeasureString2(headerText, false).Width;
                var sb = new System.Text.StringBuilder();
                string startingFiller;
                int padding = 10;
                if ((textLength + padding) > column.Width)
                {

                    // This is a greedy word wrap: a word joins the current line while the line
                    // plus padding still fits. The first word that would overflow closes the line,
                    // which is centred and ended with a newline, and then starts the next line.
                    var splitted = headerText.Split(' ');
                    var sb1 = new System.Text.StringBuilder(splitted[0]);
                    var textLength1 = (int)Eto.Drawing.SystemFonts.Menu().MeasureString2(sb1.ToString(), false).Width;
                    for (var n = 0; n < splitted.Length - 1; n++)
                    {
                        var cmp = $"{sb1} {splitted[n + 1]}";
                        if ((int)Eto.Drawing.SystemFonts.Menu().MeasureString2(cmp, false).Width + padding > column.Width)
                        {
                            startingFiller = GetFiller(column.Width, textLength1, padding);
                            sb.Append(startingFiller);
                            sb.AppendFormat("{0}\n", sb1);
                            sb1.Clear();
                            sb1.Append(splitted[n + 1]);
                            textLength1 = (int)Eto.Drawing.SystemFonts.Menu().MeasureString2(sb1.ToString(), false).Width;
                        }
                        else
                        {
                            sb1.AppendFormat(" {0}", splitted[n + 1]);
                            textLength1 = (int)Eto.Drawing.SystemFonts.Menu().MeasureString2(sb1.ToString(), false).Width;
                        }
                    }
                    // The loop never closes the last line, so it is centred and appended here.
                    startingFiller = GetFiller(column.Width, textLength1, padding);
                    sb.Append(startingFiller);
                    sb.Append(sb1);
                    headerText = sb.ToString();

                }
                else
                {
                    startingFiller = GetFiller(column.Width, textLength, padding);
                    sb.Append(startingFiller);
                    sb.Append(headerText);
                    headerText = sb.ToString();
                }
            }

            column.HeaderText = headerText;
        }

        /// <summary>
        /// Returns the widest run of spaces, measured in the menu font, that is narrower than half
        /// the free width. For width 80, text 40 and padding 10, num is 15; if a space measured 4,
        /// this returns three spaces (12). A num of zero or less gives an empty string.
        /// </summary>
        private string GetFiller(int columnWidth, int textLength, int padding)
        { 
            int num = ((columnWidth - textLength) - padding) / 2;
            var sb = new System.Text.StringBuilder();
            var newValue = sb.ToString();
            while (num > (int)Eto.Drawing.SystemFonts.Menu().MeasureString2(sb.ToString(), false).Width)
            {
                newValue = sb.ToString();
                sb.Append(" ");
            }

            return newValue;
        }

        /// <summary>
        /// Without the header flag the header is empty. Without a resource class the column's
        /// current HeaderText is reused; otherwise the text is looked up under resourceName plus
        /// ".HeaderText".
        /// </summary>
        public virtual String GetHeaderText()
        {
            if (!hasHeader)
            {
                return string.Empty;
            }
            if (resourceClass == null)
            {
                return column.HeaderText;
            }
            ComponentResourceManager resourceManager =
                new ComponentResourceManager(resourceClass);
            var lookupString = $"{resourceName}.HeaderText";
            return resourceManager.GetString(lookupString);
        }

        /// <summary>
        /// Tooltip text comes only from resources, under resourceName plus ".ToolTipText"; without
        /// a resource class there is none.
        /// </summary>
        public virtual String GetToolTip()
        {
       
            if (resourceClass == null)
                return null;
            ComponentResourceManager resourceManager =
                new ComponentResourceManager(resourceClass);
            var lookupString = $"{resourceName}.ToolTipText";
            return resourceManager.GetString(lookupString);
        }

    }
}
