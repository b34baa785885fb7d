/*
 * Shows text read-only as a two-column grid, one row per line with a 1-based line number and the
 * line's text, and finds and highlights matches in it. A single match position, textLocation, is
 * shared: FindNext and FindInRow move it, HighlightFragment sets it directly, the Text setter
 * clears it, and the custom cell painter reads it with lookFor to draw the matched span white on
 * blue. SelectResult then selects and scrolls to the match row, forcing a repaint when that row
 * was already selected.
 */
using System;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Controls.SearchPanelStuff;
using System.Collections.ObjectModel;

namespace BrameVel.EtoFormGui.Controls
{
    public class TextEditor : Panel, ITextSearcher
    {
        private GridView grid;
        ObservableCollection<GridItem> data;
        GridColumn colLineNr;
        GridColumn colLineText;
        /// <summary>
        /// Minimum width of the text column; columnWidth grows from it to the widest measured line.
        /// </summary>
        int defaultWidth = 500;
        int columnWidth;

        /// <summary>
        /// Paints each line's text itself, splitting the row that holds the current match into
        /// three runs.
        /// </summary>
        class MyDrawableCell : Eto.Forms.DrawableCell
        {
            private TextEditor textViewer;
            public TextEditor TextViewer { get { return textViewer; } }

            public MyDrawableCell(TextEditor textViewer)
            {
                this.textViewer = textViewer;
            }

            protected override void OnPaint(CellPaintEventArgs args)
            {
                base.OnPaint(args);

                GridItem p = (GridItem)args.Item;
                var f = SystemFonts.Default();
                if (!args.IsEditing)
                {
                    // Text is drawn 8 units higher on macOS; other platforms draw at the row top.
                    var off = base.Platform.IsMac ? -8 : 0;
                    // Offset is a 0-based row while LineNr starts at 1, hence the -1; Length holds
                    // the match's start column, not a length.
                    if (textViewer.textLocation != null && textViewer.textLocation.Offset == p.LineNr - 1)
                    {
                        // For line "foo bar" with column 4 and lookFor "bar": "foo " is drawn in
                        // black, "bar" in white on a blue box placed at the measured width of "foo
                        // ", and the empty rest after both widths.
                        var txt = p.LineText.Substring(0, textViewer.textLocation.Length);
                        var sz = args.Graphics.MeasureString2(f, txt).Width;
                        args.Graphics.DrawText2(f, Colors.Black, 0, off, txt);
                        txt = p.LineText.Substring(textViewer.textLocation.Length, textViewer.lookFor.Length);
                        var szz = args.Graphics.MeasureString2(f, txt).Width;
                        args.Graphics.FillRectangle(Colors.Blue, new RectangleF(sz, 0, szz, args.ClipRectangle.Height));
                        args.Graphics.DrawText2(f, Colors.White, sz, off, txt);
                        txt = p.LineText.Substring(textViewer.textLocation.Length + textViewer.lookFor.Length);
                        args.Graphics.DrawText2(f, Colors.Black, sz + szz, off, txt);
                    }
                    else
                        args.Graphics.DrawText2(f, Colors.Black, args.ClipRectangle.Location.X, off, p.LineText);
                }
            }

        }

        /// <summary>
        /// One grid row: LineNr counts from 1, and LineText is the line without its break
        /// characters.
        /// </summary>
        public class GridItem
        {
            public int LineNr { get; set; }

            public string LineText { get; set; }
        }

        /// <summary>
        /// Match position stored as an ITextRange: Offset is the 0-based row and Length the 0-based
        /// column where the match starts.
        /// </summary>
        public class TextLocation : ITextRange
        {
            public int Offset { get; set; }

            public int Length { get; set; }
        }
        public TextEditor()
        {
            this.data = new ObservableCollection<GridItem>();
            grid = new GridView();
            grid.ShowHeader = false;
            this.grid.Columns.Add(
                colLineNr = new GridColumn
                {
                    DataCell = new TextBoxCell { Binding = Binding.Property<GridItem, int>(r => r.LineNr + 0).Convert(s => s.ToString(), null) },
                    Sortable = false,
                    Editable = false,
                }
            );
            this.grid.Columns.Add(
                colLineText = new GridColumn
                {
                    DataCell = new MyDrawableCell(this),
                    Sortable = false,
                    Width = defaultWidth,
                }
            );
            // Rows come straight from the observable collection, so clearing or adding to it
            // updates the grid.
            grid.DataStore = this.data;
            // Colours only the line-number column: light yellow background with dark blue text.
            grid.CellFormatting += (object sender, GridCellFormatEventArgs e) =>
            {
                if (e.Column == this.colLineNr)
                {
                    e.BackgroundColor = Eto.Drawing.Colors.LightYellow;
                    e.ForegroundColor = Eto.Drawing.Colors.DarkBlue;
                }
            };
            this.Content = new StackLayout
            {
                Orientation = Orientation.Vertical,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Items = { new StackLayoutItem(grid,true) },
            };
        }

        /// <summary>
        /// Write-only; each assignment resets the column width, the rows and the current match
        /// before loading the new text.
        /// </summary>
        public string Text
        {
            set
            {
                var f = SystemFonts.Default();
                colLineText.Width = columnWidth = defaultWidth;
                data.Clear();
                textLocation = null;
                if (value != null)
                {
                    // Listing "\r\n" first makes a CRLF one break rather than two.
                    // StringSplitOptions.None keeps empty lines, so "a\n\nb" gives three rows and
                    // a trailing newline gives an empty last row.
                    string[] lines = value.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                    int ln = 1;
                    foreach (string l in lines)
                    {
                        GridItem item = new GridItem();
                        item.LineNr = ln;
                        item.LineText = l;
                        data.Add(item);
                        // Each line is measured in the default font and the widest one sets the
                        // column, rounded to nearest (612.6 becomes 613); 20 more are added after
                        // the loop.
                        var sz = f.MeasureString2(l, false);
                        if (sz.Width > columnWidth)
                            columnWidth = (int)(sz.Width + 0.5f);
                        ln++;
                    }
                    colLineText.Width = columnWidth + 20;
                    if (lines.Length>0)
                        grid.ScrollToRow(0);
                }
            }
        }

        /// <summary>
        /// Sets the match directly, bypassing FindNext: line is the 0-based row and column the
        /// start. lookFor is overwritten with the highlighted text, which later searches then look
        /// for.
        /// </summary>
        public void HighlightFragment(int line, int column, int length)
        {
            textLocation = new TextLocation();
            textLocation.Offset = line;
            textLocation.Length = column;
            var gi = data.ElementAt(line);
            // The requested length is clamped to the line's length, e.g. 10 on a 6-character line
            // becomes 6.
            length = gi.LineText.Length < length ? gi.LineText.Length : length;
            lookFor = gi.LineText.Substring(column, length);
            grid.SelectRow(line);
            grid.ScrollToRow(line);
        }

        /// <summary>
        /// Selects and scrolls to a row without touching the current match.
        /// </summary>
        public void HighlightLine(int line)
        {
            grid.SelectRow(line);
            grid.ScrollToRow(line);
        }

        public void SetHighlighting(string text)
        {
        }

        #region ITextSearcher Members
        private string lookFor;
        public string LookFor
        {
            get { return lookFor; }
            set { lookFor = value; }
        }

        private bool matchCase;
        public bool MatchCase
        {
            get { return matchCase; }
            set { matchCase = value; }
        }

        /// <summary>
        /// The one current match shared by searching, HighlightFragment and the painter; null means
        /// no match.
        /// </summary>
        private ITextRange textLocation;
        /// <summary>
        /// Searches from the current match row, then wraps round to the remaining rows, the current
        /// row included. Wrapping only happens after a previous match; the first search scans every
        /// row once, from row 0 forward or from the last row backward.
        /// When nothing is found the match is cleared and null returned.
        /// </summary>
        public ITextRange FindNext(bool searchBackward, out bool loopedAround)
        {
            // Starts at the match row, or without a match at the first row forward or the last row
            // backward. On an empty grid the loops do not run and null is returned.
            int crtRow = textLocation != null ? textLocation.Offset : (searchBackward ? data.Count - 1 : 0);
            bool found = false;
            loopedAround = false;
            if (searchBackward)
            {
                for (int i = crtRow; i >= 0; i--)
                {
                    if (FindInRow(i, searchBackward))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found && textLocation!=null)
                {
                    loopedAround = true;
                    // Cleared so that FindInRow scans crtRow from its end again, reaching matches
                    // after the previous one that the first pass skipped.
                    textLocation = null;
                    for (int i = data.Count - 1; i >= crtRow; i--)
                    {
                        if (FindInRow(i, searchBackward))
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int i = crtRow; i<data.Count; i++)
                {
                    if (FindInRow(i, searchBackward))
                    {
                        found = true;
                        break;
                    }
                }
                if(!found && textLocation != null)
                {
                    loopedAround = true;
                    // Cleared so crtRow is rescanned from column 0; a lone match in the whole text
                    // is therefore found again with loopedAround set.
                    textLocation = null;
                    for (int i = 0; i <= crtRow; i++)
                    {
                        if (FindInRow(i, searchBackward))
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
            if (!found)
                textLocation = null;
            return textLocation;
        }
        private bool FindInRow(int row, bool searchBackward)
        {
            // Off the match row the search starts at the row's edge: -1 forward, so IndexOf begins
            // at 0, or the line length backward, so LastIndexOf begins at the last character. On
            // the match row it resumes next to the previous match column.
            int startIndex = searchBackward ? data[row].LineText.Length : -1;
            if (textLocation != null && row == textLocation.Offset)
                startIndex = textLocation.Length;
            int index = -1;
            // Comparison is culture-aware with the invariant culture and ignores case unless
            // MatchCase is set.
            if (searchBackward)
            {
                // A start of 0 leaves nothing before it, so a previous match at column 0 ends the
                // backward search in this row.
                if (startIndex > 0)
                    index = data[row].LineText.LastIndexOf(LookFor, startIndex - 1, MatchCase ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                // Forward search needs at least one character after startIndex; an empty line
                // gives -1 < -1 and is skipped.
                if (startIndex < data[row].LineText.Length - 1)
                    index = data[row].LineText.IndexOf(LookFor, startIndex + 1, MatchCase ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase);
            }
            if (index != -1)
            {
                // A hit becomes the new current match: the row goes in Offset and the start column
                // in Length.
                textLocation = new TextLocation();
                textLocation.Offset = row;
                textLocation.Length = index;
                return true;
            }
            return false;
        }

        public void RemoveSelection()
        {
        }

        public void SelectResult(ITextRange range)
        {
            bool selectionChanged = false;
            // The flag is set when the target row is already the first selected row. SelectRow
            // then changes nothing, so ReloadData repaints that row to show the moved highlight.
            if (grid.SelectedRows != null && grid.SelectedRows.Count() > 0 && grid.SelectedRows.ElementAt(0) == range.Offset)
                selectionChanged = true;
            grid.SelectRow(range.Offset);
            if(selectionChanged)
                grid.ReloadData(range.Offset);
            grid.ScrollToRow(range.Offset);
        }

        #endregion

        private void ti(object sender, GridCellFormatEventArgs e)
        {
            if (e.Column == this.colLineNr)
            {
                e.BackgroundColor = Colors.LightYellow;
                e.ForegroundColor = Colors.DarkBlue;
            }
        }
    }
}
