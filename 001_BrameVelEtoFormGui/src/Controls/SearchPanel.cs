/*
 * Provides a find bar with a search text box, previous and next buttons and a match-case check
 * box, driving the ITextSearcher assigned through Searcher. Each text change enables the buttons
 * only for non-empty text, clears the current selection and searches forward at once, while the
 * buttons search backward or forward. A hit is selected through the searcher; a miss turns the
 * text box white on light coral until the next search. Searcher has to be set before the user
 * types.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.WinFormGui.Controls.SearchPanelStuff;
using Color = Eto.Drawing.Color;

namespace BrameVel.EtoFormGui.Controls
{
	public class SearchPanel : Panel
	{
		private TextBox txtLookFor;
		private CustomImageLinkButton btnFindPrevious;
		private CustomImageLinkButton btnFindNext;
        private CheckBox chkMatchCase;


		private Bitmap bmpUpActive;
		private Bitmap bmpUpPassive;
		private Bitmap bmpUpDisabled;
		private Bitmap bmpDownActive;
		private Bitmap bmpDownPassive;
		private Bitmap bmpDownDisabled;

		/// <summary>
		/// The default pair restores the box before each search; the nfd pair is applied when a
		/// search returns no range.
		/// </summary>
		private Color defFindTextColor;
        private Color defFindBackColor;
        private Color nfdFindTextColor;
        private Color nfdFindBackColor;


		public SearchPanel()
		{
			defFindTextColor = SystemColors.ControlText;
            defFindBackColor = SystemColors.ControlBackground;
			nfdFindTextColor = Colors.White;
            nfdFindBackColor = Colors.LightCoral;

			// Buttons start disabled until text is entered and use one background for every state,
			// so only their up or down images change.
			this.btnFindPrevious = new CustomImageLinkButton 
			{
				Size = new Size(16, 16), 
				Enabled = false,
				BackgroundColorActive = SystemColors.Control,
				BackgroundColorPassive = SystemColors.Control,
				BackgroundColorPressed = SystemColors.Control
			};
			this.btnFindNext = new CustomImageLinkButton 
			{
				Size = new Size(16, 16), 
				Enabled = false,
				BackgroundColorActive = SystemColors.Control,
				BackgroundColorPassive = SystemColors.Control,
				BackgroundColorPressed = SystemColors.Control
			};

			bmpUpActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoUpActive.png");
			bmpUpPassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoUpPassive.png");
			bmpUpDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoUpDisabled.png");
			bmpDownActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownActive.png");
			bmpDownPassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownPassive.png");
			bmpDownDisabled = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownDisabled.png");

			btnFindPrevious.ImageActive = bmpUpActive;
			btnFindPrevious.ImagePassive = bmpUpPassive;
			btnFindPrevious.ImageDisabled = bmpUpDisabled;

			btnFindNext.ImageActive = bmpDownActive;
			btnFindNext.ImagePassive = bmpDownPassive;
			btnFindNext.ImageDisabled = bmpDownDisabled;

			Content = new StackLayout()
			{
				Orientation = Orientation.Horizontal,
				VerticalContentAlignment = VerticalAlignment.Center,
				Items = 
				{
					new StackLayoutItem(txtLookFor = new TextBox { Width=150 }, false),
					new Label { Width=2 },
					btnFindPrevious,
					btnFindNext,
					new Label { Width=10 },
					new StackLayoutItem(chkMatchCase = new CheckBox(), false)
				}
			};

			btnFindPrevious.Click += btnFindPrevious_Click;
			btnFindNext.Click += btnFindNext_Click;
			txtLookFor.TextChanged += txtLookFor_TextChanged;
		}

        public void SetMatchCaseText(string text)
        {
            chkMatchCase.Text = text;
        }

		public ITextSearcher Searcher { get; set; }

		private void txtLookFor_TextChanged(object sender, EventArgs e)
		{
			bool enabled = !string.IsNullOrEmpty(txtLookFor.Text);
			btnFindPrevious.Enabled = enabled;
			btnFindNext.Enabled = enabled;

			Searcher.RemoveSelection();
            FindNext(searchBackward: false);
		}

		private void btnFindPrevious_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			FindNext(searchBackward: true);
		}

		private void btnFindNext_Click(object sender, ImageLinkButtonClickEventArgs e)
		{
			FindNext(searchBackward: false);
		}

		private void SetColors(bool found)
		{
			Color textColor = found ? this.defFindTextColor : this.nfdFindTextColor;
			Color backColor = found ? this.defFindBackColor : this.nfdFindBackColor;
			txtLookFor.TextColor = textColor;
			txtLookFor.BackgroundColor = backColor;
		}

        /// <summary>
        /// Public record of the last search's direction and of whether the searcher reported
        /// wrapping around, written on each non-empty search.
        /// </summary>
        public bool _lastSearchWasBackward;
        public bool _lastSearchLoopedAround;

		public void FindNext(bool searchBackward)
		{
            // Colors are reset before the empty check, so clearing the text also clears the
            // not-found coloring.
            SetColors(found: true);
			if (string.IsNullOrEmpty(txtLookFor.Text))
				return;

            this._lastSearchWasBackward = searchBackward;
			Searcher.LookFor = txtLookFor.Text;
			// Checked is nullable; an indeterminate check box counts as not matching case.
			Searcher.MatchCase = chkMatchCase.Checked.HasValue ? chkMatchCase.Checked.Value : false;


			// A null range means no match, which leaves nothing selected and switches on the
			// not-found colors.
			ITextRange range = Searcher.FindNext(searchBackward, out this._lastSearchLoopedAround);
			if (range != null)
            {
                Searcher.SelectResult(range);
			}
			else
			{
				SetColors(found: false);
			}
		}


	}
}
