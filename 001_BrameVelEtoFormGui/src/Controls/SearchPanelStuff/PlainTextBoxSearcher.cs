/*
 * Searches a RichTextArea for LookFor, forward or backward from the current selection. If nothing
 * is found, it wraps once to the other end of the text. A hit is returned as an offset and length,
 * and SelectResult selects it with highlight colours.
 */
using System;

using Eto.Drawing;
using Eto.Forms;

using BrameVel.WinFormGui.Controls.SearchPanelStuff;

namespace BrameVel.EtoFormGui.Controls.SearchPanelStuff
{
	public class PlainTextBoxSearcher : ITextSearcher
	{
		private readonly RichTextArea textBox;

		public PlainTextBoxSearcher(RichTextArea textBox) => this.textBox = textBox;

		public string LookFor { get; set; }
		public bool MatchCase { get; set; }

		public ITextRange FindNext(bool searchBackward, out bool loopedAround)
		{
			loopedAround = false;

			// No search text
			if (string.IsNullOrEmpty(this.LookFor))
			{
				return null;
			}

			// Comparison is invariant-culture, ignoring case unless MatchCase is set.
			StringComparison comp = this.MatchCase ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase;

			string txt = this.textBox.Text;

			if (Eto.Platform.Instance.IsWpf)
			{
				// On WPF every CRLF pair is removed before searching, so offsets are counted in
				// text without those line breaks.
				txt = this.textBox.Text.Replace("\r\n", string.Empty);
			}

			if (string.IsNullOrEmpty(txt))
			{
				return null;
			}

			// With a selection from 5 to 9 (length 5), a forward search starts at 10 and a
			// backward search at 4, just before the selection.
			int startIndex = this.textBox.Selection.End + 1;

			if (searchBackward)
			{
				startIndex -= this.textBox.Selection.Length() + 1;
			}

			int startIdx = startIndex;

			// The start is clamped into 0 to Length-1, because IndexOf and LastIndexOf throw for a
			// start outside the string.
			if (startIdx < 0)
			{
				startIdx = 0;
			}

			if (startIdx > txt.Length - 1)
			{
				startIdx = txt.Length - 1;
			}

			int idx = searchBackward ?
				txt.LastIndexOf(this.LookFor, startIdx, comp) :
				txt.IndexOf(this.LookFor, startIdx, comp);

			if (idx == -1)
			{
				// No match at this position - try from the other end
				if (searchBackward)
				{
					// The backward wrap scans the tail from the last character down over
					// Length-1-startIdx characters. loopedAround is set whenever this retry runs,
					// even if it finds nothing.
					if (startIdx != txt.Length - 1)
					{
						int count = txt.Length - 1 - startIdx;

						idx = txt.LastIndexOf(this.LookFor, txt.Length - 1, count, comp);
						loopedAround = true;
					}
				}
				else
				{
					if (startIdx != 0)
					{
						// The forward wrap scans only the first startIdx characters from 0.
						int count = startIdx;
						idx = txt.IndexOf(this.LookFor, 0, count, comp);
						loopedAround = true;
					}
				}
			}

			if (idx == -1)
			{
				// No match 
				return null;
			}

			return new TextBoxRange(){ Offset = idx, Length = this.LookFor.Length, };
		}

		public void RemoveSelection()
		{
			textBox.SelectionBackground = SystemColors.ControlBackground;
			textBox.SelectionForeground = SystemColors.ControlText;
			// Normal colours are restored, then the selection is collapsed to an empty range at
			// its start, since an end one below the start leaves nothing selected.
			this.textBox.Selection = new Eto.Forms.Range<int>(textBox.Selection.Start, textBox.Selection.Start - 1);
		}

		public void SelectResult(ITextRange range)
		{
			textBox.SelectionBackground = SystemColors.ControlBackground;
			textBox.SelectionForeground = SystemColors.ControlText;

			// Eto ranges are inclusive, so the end is offset+length-1.
			this.textBox.Selection = new Eto.Forms.Range<int>(range.Offset, range.Offset + range.Length - 1);

			textBox.SelectionBackground = SystemColors.Highlight;
			textBox.SelectionForeground = SystemColors.HighlightText;
		}
	}
}
