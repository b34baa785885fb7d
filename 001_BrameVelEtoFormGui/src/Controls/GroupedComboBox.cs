/*
 * Provides two Eto menu item types. The first is a drop-down that selects its entry by the enum
 * value held in each item's Tag. The second is a menu item that swaps between its own image and a
 * generated highlighted copy when checked. The highlighted copy is built whenever Image is set, so
 * toggling Checked only swaps references.
 */
using Eto;
using Eto.Drawing;
using Eto.Forms;
using System;
using BrameVel.WinFormGui.Helpers;

namespace BrameVel.EtoFormGui.Controls
{
    public class GroupedComboBox<T> : DropDownMenuItem
    {
        /// <summary>
        /// The background colour, one-pixel border and fixed border colour are set once here.
        /// </summary>
        public GroupedComboBox() : base()
        {
            this.InternalBackgroundColor = Eto.Drawing.SystemColors.ControlBackground;
            this.Border = 1;
            this.BorderColor = Color.FromArgb(211, 211, 211, 255);
        }

        /// <summary>
        /// Every item's Tag must hold an EnumViewModel&lt;T&gt;, and any value set must be a T, or
        /// the casts fail. Matching compares string forms, takes the first match, and leaves
        /// SelectedIndex unchanged when nothing matches.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                return Items[SelectedIndex].Tag;
            }
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (((EnumViewModel<T>)Items[i].Tag).Value.ToString() == ((T)value).ToString())
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
            }
        }
    }

    public class ListItemExt : ButtonMenuItem
    {
        #region Data members
        private Image orgImage;
        private Image chkImage;
        private bool itsChecked;
        #endregion // Data members

        #region Properties

        public String Group { get; set; }

        /// <summary>
        /// Setting the same state does nothing; otherwise the shown image switches between the
        /// highlighted copy and the original.
        /// </summary>
        public bool Checked { get { return itsChecked; }
                              set { if (itsChecked != value) {
                                      itsChecked = value;
                                      base.Image = value ? chkImage : orgImage;
                                    }
                                 }}

        /// <summary>
        /// Assigning the current original does nothing, and null clears both images. Any other
        /// image gets a fresh highlighted copy and is shown in the form that matches Checked.
        /// </summary>
        new public Image Image {
            get { return base.Image; } 
            set { if (this.orgImage != value) {
                    if (value == null) {
                        orgImage = null;
                        chkImage = null;
                        base.Image = null;
                    }
                    else {
                        orgImage = value;
                        chkImage = CreateCheckedBitmap(value);
                        base.Image = Checked ? chkImage : orgImage;
                    }
                }}}
        /// <summary>
        /// Изображение по подразбиране
        /// </summary>
        public Image ImageUnchecked { get { return orgImage; }}
        /// <summary>
        /// Изображение по време на селектиране (но само след 'CreateCheckedBitmap')
        /// </summary>
        public Image ImageChecked { get { return chkImage; }}
        #endregion // Properties

        #region Construction
        /// <summary>
        /// Освобождава ресурсите
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only the highlighted copy is disposed, since this item created it; the original
            // image is left to whoever supplied it.
            if (this.chkImage != null) {
                this.chkImage.Dispose();
                this.chkImage = null;
            }
            base.Dispose(disposing);
        }
        #endregion // Construction

        #region Static helper functions
        /// <summary>
        /// For a 16 by 16 image, the copy is filled light blue, the image is drawn scaled into the
        /// 12 by 12 area starting at (2, 2), and a 15 by 15 outline is drawn from the origin.
        /// </summary>
        private static Bitmap CreateCheckedBitmap(Image bmp)
        {
            Size sz = bmp.Size;
            Bitmap res = new Bitmap(sz, PixelFormat.Format32bppRgba);
            Rectangle all = new Rectangle(sz); Rectangle inn = new Rectangle(0, 0, sz.Width-1, sz.Height-1); 
            Rectangle imgRect = new Rectangle(2, 2, sz.Width-4, sz.Height-4);
            using (var g = new Graphics(res)) {
                g.FillRectangle(Colors.LightBlue, all);
                g.DrawImage(bmp, imgRect);
                g.DrawRectangle(Colors.DodgerBlue, inn);
            }
            return res;
        }
        #endregion
    }
}
