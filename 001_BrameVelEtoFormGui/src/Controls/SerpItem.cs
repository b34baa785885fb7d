/*
 * Shows one search-result preview: a title link, a page path and a word-wrapped description, with
 * text boxes counting how many title and description characters are shown out of the total.
 * SetContent reapplies the fonts and then fits each text to its control in a different way: whole
 * words plus " ..." for the title, single characters plus "..." for the path, and a two-row word
 * estimate for the description. All measuring uses Font.MeasureString2 against control Bounds, and
 * every text, tooltip and visibility change is posted through SafeEtoGui.SafePost.
 */
using System;
using System.Globalization;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Resources;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Forms;
using Eto.Forms;
using Eto.Drawing;


namespace BrameVel.EtoFormGui.Controls
{
	public class SerpItem : Panel, ISerpItemView, ITabFormRef
	{
		private SerpItemController controller;
		private ITabForm tabForm;
		private Eto.Drawing.Font fontTitle, fontDescription, fontPath;
		private Label lblPath;
		private TextBox txtDescriptionCounter, txtTitleCounter;
		private CustomImageLinkButton lnkTitle;
		private Label txtDescription;

		public SerpItem()
		{
			InitializeComponent();
			SetFonts();

			// The clear-and-hide is posted, so it runs after the setup below, and the item stays
			// hidden until SetVisible(true).
			SafeEtoGui.SafePost(() =>
			{
				lnkTitle.Text = string.Empty;
				txtDescription.Text = string.Empty;
				lblPath.Text = string.Empty;
				this.Visible = false;
			});

			lnkTitle.ForegroundColorActive = Color.FromArgb(30, 15, 190, 255);
			lnkTitle.ForegroundColorPassive = Color.FromArgb(30, 15, 190, 255);
			lnkTitle.BackgroundColorActive = Colors.White;
			txtDescription.TextColor = Color.FromArgb(84, 84, 84, 255);
			lblPath.TextColor = Color.FromArgb(0, 102, 33, 255);

			lnkTitle.Click += new EventHandler<ImageLinkButtonClickEventArgs>(lnkTitle_LinkClicked);
		}

		private void SetFonts()
		{
			fontTitle = new Eto.Drawing.Font("Arial", this.Platform.IsMac ? 18 : 14);
			fontPath = new Eto.Drawing.Font("Arial", this.Platform.IsMac ? 14 : 11);
			fontDescription = new Eto.Drawing.Font("Arial", this.Platform.IsMac ? 13 : 10);

			lnkTitle.Font = fontTitle;
			txtDescription.Font = fontDescription;
			lblPath.Font = fontPath;
		}

		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
		}

		public void SetContent(string title, string description, string pagePath)
		{
			// Fonts are set again before measuring because each fitting method measures with the
			// control's current Font.
			SetFonts();
			SetMeasuredStringCannotTruncateWords(lnkTitle, title, txtTitleCounter);
			SetMeasuredStringSingleLineTruncateWords(lblPath, pagePath);
			SetMeasuredString(txtDescription, description, txtDescriptionCounter);
		}

		public void SetVisible(bool visible)
		{
			SafeEtoGui.SafePost(() => { this.Visible = visible; });
		}

		/// <summary>
		/// Drops whole words from the end until the rest fits the width, adding " ..." once any
		/// word has gone. For "alpha beta gamma" where only "alpha beta ..." fits, the counter gets
		/// 10 of 16. If even " ..." alone is too wide, the loop ends at -1 with that text and a
		/// count of 0.
		/// </summary>
		private void SetMeasuredStringCannotTruncateWords(CustomImageLinkButton control, string text, TextBox txtCounter)
		{
			SafeEtoGui.SafePost(() => { control.ToolTip = text; });

			if(string.IsNullOrEmpty(text))
			{
				SafeEtoGui.SafePost(() => 
				{
					control.Text = string.Empty;
					txtCounter.Text = string.Empty;
				});

				return;
			}

			// Splitting removes runs of whitespace, so the counter's total counts single spaces
			// only.
			string[] toks = text.Split(new char[]{ ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			string fullText = string.Join(" ", toks);

			Eto.Drawing.SizeF controlRect = new Eto.Drawing.SizeF(control.Bounds.Width, (float)control.Bounds.Height);

			string ellipsis = " ...";
			string joinedText = string.Empty;
			int charactersFitted = 0, i;
			for(i = toks.Length; i >= 0; i--)
			{
				joinedText = string.Join(" ", toks, 0, i);
				charactersFitted = joinedText.Length;
				if(i < toks.Length)
					joinedText += ellipsis;

				if(control.Font.MeasureString2(joinedText).Width <= controlRect.Width)
					break;
			}

			string cntText = string.Format(CultureInfo.CurrentCulture, Strings.CharsShownOutOf, charactersFitted, fullText.Length);

			SafeEtoGui.SafePost(() =>
			{
				control.Text = joinedText;
				txtCounter.Text = cntText;
			});
		}

		// Only hides the overflowed text of a single line.
		private void SetMeasuredStringSingleLineTruncateWords(Control control, string text)
		{
			// The cut falls between characters, not words: SafeMeasureStringTruncated counts the
			// leading characters that fit with "..." in the width less 5.
			SafeEtoGui.SafePost(() => { control.ToolTip = text; });

			if(string.IsNullOrEmpty(text))
			{
				SafeEtoGui.SafePost(() => 
				{
					((TextControl)control).Text = string.Empty;
				});

				return;
			}

			string[] toks = text.Split(new char[]{ ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			string fullText = string.Join(" ", toks);

			Eto.Drawing.SizeF controlRect = new Eto.Drawing.SizeF(control.Bounds.Width, (float)control.Bounds.Height);

			string ellipsis = "...";
			int charactersFitted;
			SafeMeasureStringTruncated(fullText, ((TextControl)control).Font,
					new Eto.Drawing.SizeF(controlRect.Width - 5, controlRect.Height), ellipsis, out charactersFitted);
			string fitText;
			// A count equal to the full length means the text fits, so no ellipsis is added.
			if(charactersFitted == fullText.Length)
				fitText = fullText;
			else
				fitText = fullText.Substring(0, charactersFitted) + ellipsis;

			SafeEtoGui.SafePost(() =>
			{
				((TextControl)control).Text = fitText;
			});
		}

		// Hides text that doesn't fit on screen.
		// Displays only full words that fit on the screen and displays total number of chars, truncated
		// out of total number of true chars.
		private void SetMeasuredString(Control control, string text, TextBox txtCounter)
		{
			SafeEtoGui.SafePost(() => { control.ToolTip = text; });

			if(string.IsNullOrEmpty(text))
			{
				SafeEtoGui.SafePost(() => 
				{
					((TextControl)control).Text = string.Empty;
					txtCounter.Text = string.Empty;
				});

				return;
			}

			string[] toks = text.Split(new char[]{ ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			string fullText = string.Join(" ", toks);

			Eto.Drawing.SizeF controlRect = new Eto.Drawing.SizeF(control.Bounds.Width, (float)control.Bounds.Height);
			controlRect.Width -= 1; // fixes bug in wordwrapped string measurement

			int charactersFitted;
			// The count estimates what fits in two rows of the reduced width. The counter shows
			// this estimate even when fewer words end up displayed.
			SafeMeasureString(fullText, ((TextControl)control).Font, controlRect, out charactersFitted);
			string fitText;
			if(charactersFitted == fullText.Length)
			{
				fitText = fullText;
			}
			else
			{
				int cntChars = GetFittingToks(toks, charactersFitted);
				fitText = GetFittingText(toks, cntChars, control);
			}

			string countText = string.Format(CultureInfo.CurrentCulture, Strings.CharsShownOutOf, charactersFitted, fullText.Length);

			SafeEtoGui.SafePost(() =>
			{
				((TextControl)control).Text = fitText;
				txtCounter.Text = countText;
			});
		}

		private void SafeMeasureStringTruncated(string text, Eto.Drawing.Font font, Eto.Drawing.SizeF area, string ellipsis, out int charactersFitted)
		{
			const int MaxStringLength = 2046;

			string textTrunc = text;
			if(textTrunc.Length > MaxStringLength)
				textTrunc = textTrunc.Substring(0, MaxStringLength);

			// Only the first 2046 characters are measured, yet a fit returns the full text.Length.
			Eto.Drawing.SizeF sz = font.MeasureString2(textTrunc);
			if(sz.Width <= area.Width)
			{
				charactersFitted = text.Length;
				return;
			}

			charactersFitted = 0;
			string fitText = string.Empty;
			for(int i = 0; i < textTrunc.Length; ++i)
			{
				string joinedText = textTrunc.Substring(0, i) + ellipsis;
				sz = font.MeasureString2(joinedText);
				if(sz.Width > area.Width)
					break;

				fitText = joinedText;
			}

			// Removes 3 for the "..." suffix: if "abcd..." fits but "abcde..." does not, 7 - 3
			// gives 4.
			charactersFitted = fitText.Length > 3 ? fitText.Length - 3 : 0;
		}

		/// <summary>
		/// Fills two rows of area.Width and ignores area.Height. The first loop finds the longest
		/// word prefix that fits one row, and the second does the same for the words after it.
		/// </summary>
		private void SafeMeasureString(string text, Eto.Drawing.Font font, Eto.Drawing.SizeF area, out int charactersFitted)
		{
			const int MaxStringLength = 2046;

			string textTrunc = text;
			if(textTrunc.Length > MaxStringLength)
				textTrunc = textTrunc.Substring(0, MaxStringLength);

			Eto.Drawing.SizeF sz = font.MeasureString2(textTrunc);
			if(sz.Width <= area.Width)
			{
				charactersFitted = text.Length;
				return;
			}

			string joinedText;
			string[] toks = textTrunc.Split(new char[]{' '});

			charactersFitted = 0;
			int i;
			for(i = toks.Length; i >= 0; i--)
			{
				joinedText = string.Join(" ", toks, 0, i);
				charactersFitted = joinedText.Length;
				sz = font.MeasureString2(joinedText);
				if(sz.Width <= area.Width)
					break;
			}

			// The + 1 skips the space that ends the first row.
			toks = textTrunc.Substring(charactersFitted + 1).Split(new char[]{' '});

			int remLenght = 0;
			for(i = toks.Length; i >= 0; i--)
			{
				joinedText = string.Join(" ", toks, 0, i);
				remLenght = joinedText.Length;
				sz = font.MeasureString2(joinedText);
				if(sz.Width <= area.Width)
					break;
			}

			// For "alpha beta gamma delta epsilon", the first row gives 10 and "gamma delta" gives
			// 11, and "epsilon" is left over, so the sum is 10 + 1 + 11 + 1 = 23, where "epsilon"
			// starts.
			charactersFitted = charactersFitted + 1 + remLenght + (toks.Length > i ? 1 : 0);
		}

		/// <summary>
		/// Steps count down from the GetFittingToks result, measuring each word prefix plus " ..."
		/// against the control's Bounds. It returns " ..." alone when even zero words fail.
		/// </summary>
		private string GetFittingText(string[] toks, int count, Control control)
		{
			const string Ellipsis = " ...";
			for(; count >= 0; count--)
			{
				string tokText = string.Join(" ", toks, 0, count) + Ellipsis;
				int length;
				SafeMeasureString(tokText, ((TextControl)control).Font,
					new Eto.Drawing.SizeF(control.Bounds.Width, (float)control.Bounds.Height), out length);
				// A result covering the whole candidate means the candidate fit without overflow.
				if(length >= tokText.Length)
					return tokText;
			}

			return Ellipsis;
		}	

		/// <summary>
		/// Counts leading words that fit within charactersFitted, one separating space each. For
		/// alpha, beta, gamma and 12, the running lengths are 5, 10 and then 16, so 2 is returned.
		/// </summary>
		private int GetFittingToks(string[] toks, int charactersFitted)
		{
			int usedChars = 0;
			int tokCount = 0;
			for(; tokCount < toks.Length; tokCount++)
			{
				if(usedChars > charactersFitted)
					break;

				string currTok = toks[tokCount];
				currTok = tokCount == 0 ? currTok : " " + currTok;

				if(usedChars + currTok.Length > charactersFitted)
					break;
				usedChars += currTok.Length;
			}

			return tokCount;
		}

		private void lnkTitle_LinkClicked(object sender, ImageLinkButtonClickEventArgs e)
		{
			controller.LinkClicked(this.NativeHandle);
		}

		#region public ISerpItemView Members

		public IController Controller
		{
			get { return controller; }
			// Assigning an IController that is not a SerpItemController throws
			// InvalidCastException.
			set { controller = (SerpItemController)value; }
		}

		public ITabForm TabForm
		{
			get { return tabForm; }
			set { tabForm = value; }
		}

		#endregion

		#region Eto Forms Init Component

		void InitializeComponent()
		{
			Content = new StackLayout {
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Padding = 6,
				Spacing = 6,
				Items = {
					new StackLayout {
						BackgroundColor = Colors.White,
						Padding = 10,
						Items = {
							new StackLayout {
								Orientation = Orientation.Horizontal,
								Spacing = 14,
								Items = {
									new StackLayoutItem(lnkTitle = new CustomImageLinkButton {
										Size = new Size(592, 22),
										IsLink = true
									}, false),
									new StackLayoutItem(txtTitleCounter = new TextBox { Width = 333 }, false)
								}
							},
							new StackLayout {
								Spacing = this.Platform.IsWpf ? 5 : 0,
								Items = {
									new StackLayout {
										Orientation = Orientation.Horizontal,
										Items = {
											new StackLayoutItem(lblPath = new Label { Width = 592 }, false)
										}
									},
									new StackLayout {
										Orientation = Orientation.Horizontal,
										Spacing = 14,
										Items = {
											new StackLayoutItem(txtDescription = new Label { Size = new Size(592, 40), Wrap = WrapMode.Word }, false),
											new StackLayoutItem(txtDescriptionCounter = new TextBox { Width = 333 }, false)
										}
									}
								}
							}
						}
					}
				}
			};
		}

		#endregion
	}
}
