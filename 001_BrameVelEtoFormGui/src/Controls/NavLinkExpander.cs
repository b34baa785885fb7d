/*
 * Builds a collapsible section: a header row with a title label and an image button sits above an
 * area holding link buttons supplied through AddLinks. The constructor builds one of two layouts,
 * a GroupBox or a bordered panel. Both assign the same fields (pnlHeader, lblHeader,
 * pnlCollapsibleArea, pnlItems), so the colour properties, Expanded and UpdateTexts work with
 * either. Expanded has no field of its own: it is the visibility of pnlCollapsibleArea, and each
 * button click toggles it. Header text and tooltip texts arrive later through UpdateTexts, and
 * until then the tooltip texts are null.
 */
using BrameVel.EtoFormGui.ObjectModel;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.Controls
{
    public class NavLinkExpander : Panel
    {
        /// <summary>
        /// Selects which constructor branch builds the content; Panel is the default.
        /// </summary>
        public enum AppereanceType
        {
            GroupBox,
            Panel
        };

        /// <summary>
        /// Static, so each image is loaded from resources once and shared by every instance.
        /// Expanded swaps between the up pair and the down pair.
        /// </summary>
        private static Bitmap bmpUpActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoUpActive.png");
        private static Bitmap bmpUpPassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoUpPassive.png");
        private static Bitmap bmpDownActive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownActive.png");
        private static Bitmap bmpDownPassive = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_GoDownPassive.png");
        private Label lblHeader = null;
        private CustomImageLinkButton btnExpandCollapse;
        /// <summary>
        /// Null until UpdateTexts runs. Expanded and UpdateTexts copy one of the two into the
        /// button's tooltip.
        /// </summary>
        private string collapseTooltipText;
        private string expandTooltipText;

        private StackLayout pnlHeader;
        private StackLayout pnlCollapsibleArea;
        private StackLayout pnlItems;

        /// <summary>
        /// Like the other colour setters, this throws on a null value, because it reads
        /// value.Value.
        /// </summary>
        public Color? HeaderBackgroundColor
        {
            get { return default(Color); }

            set
            {
                // pnlHeader holds the header row in both looks, so it gets the same colour.
                this.lblHeader.BackgroundColor = value.Value;
                this.pnlHeader.BackgroundColor = value.Value;

                // All three button background states get the same colour, so the button matches
                // the header row in every state it shows.
                this.btnExpandCollapse.BackgroundColorActive = value.Value;
                this.btnExpandCollapse.BackgroundColorPassive = value.Value;
                this.btnExpandCollapse.BackgroundColorPressed = value.Value;
            }
        }

        public Color? HeaderForegroundColor
        {
            get { return default(Color); }
            set { this.lblHeader.TextColor = value.Value; }
        }
        
        public Color? BorderColor
        {
            get { return default(Color); }
            // In the Panel look, Content is layoutOuter, whose 1px padding leaves only a thin
            // frame of this colour around the inner layout. In the GroupBox look, the colour goes
            // to the GroupBox itself.
            set { this.Content.BackgroundColor = value.Value; }
        }

        public Color? CollapsibleAreaBackgroundColor
        {
            get { return default(Color); }
            // In the Panel look, this replaces the theme's LaunchPad_PaneBackColor applied at
            // construction.
            set { this.pnlCollapsibleArea.BackgroundColor = value.Value; }
        }

        public bool Expanded
        {
            // True right after construction, since the area starts visible.
            get { return this.pnlCollapsibleArea.Visible; }
            set
            {
                // The images and tooltip change together with visibility, so the button always
                // matches what the getter reports. E.g. false gives the down images, a hidden area
                // and the expand text.
                this.btnExpandCollapse.ImageActive = value ? bmpUpActive : bmpDownActive;
                this.btnExpandCollapse.ImagePassive = value ? bmpUpPassive : bmpDownPassive;
                this.pnlCollapsibleArea.Visible = value;
                this.btnExpandCollapse.ToolTip = value ? this.collapseTooltipText : this.expandTooltipText;
            }
        }

        #region construction and initialization

        public NavLinkExpander(AppereanceType appereance = AppereanceType.Panel)
        {
            // Starts with the up images to match the initially visible area, so the first click
            // collapses it.
            this.btnExpandCollapse = new CustomImageLinkButton
            {
                ImageActive = bmpUpActive,  //start by collapsing
                ImagePassive = bmpUpPassive,
                Size = new Size(18, 18)
            };

            // Goes through the Expanded setter, so the images, visibility and tooltip all flip in
            // one step.
            this.btnExpandCollapse.Click += (sender, e) => { this.Expanded = !this.Expanded; };

            if(appereance == AppereanceType.GroupBox)
            {
                var groupBox = new GroupBox();
                groupBox.BackgroundColor = SystemColors.Control;

                var layout = new StackLayout
                {
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                };
                // Assigns pnlHeader and lblHeader inside the initializer, the same fields the
                // Panel branch assigns, so later members need not know which look was built.
                layout.Items.Add(this.pnlHeader = new StackLayout()
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    Padding = new Padding(0, 7, 0, this.Platform.IsMac ? 3 : 0),  //why is only needed on Mac ?!
                    Items =
                    {
                        new StackLayoutItem(this.lblHeader = new Label(), false),
                        null, //space
                        new StackLayoutItem(this.btnExpandCollapse)
                    }
                });
                // The 1px light grey Panel sits inside pnlCollapsibleArea, so this separator line
                // hides along with the items when collapsed.
                layout.Items.Add(new StackLayoutItem(this.pnlCollapsibleArea = new StackLayout()
                {
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    Items =
                    {
                        new StackLayoutItem(new Panel { Height = 1, BackgroundColor = Colors.LightGrey}),
                        new StackLayoutItem(this.pnlItems = new StackLayout
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            Padding = new Padding(5, 12, 5, 0),
                            Spacing = 8
                        }, true)
                    }
                }, false));
                groupBox.Content = layout;

                this.Content = groupBox;
            }
            else // Appereance == Panel
            { 
                /* ... this.Content
                 * - StackLayout V: layoutOuter
                 *      - StackLayoutItem: StackLayout V: framing the children Stacklayouts with 1px padding and filling background with SystemColors.Control to avoid bleed through if a child's backgr. color is transparent (Mac issue) 
                 *         - StackLayout H: this.pnlHeader: stuff that's always displayed, i.e.: heading, image button
                 *         - StackLayout V: this.pnlCollapsibleArea
                 *	            - pnlItems: stuff that's shown/hidden when clicking on image button
                 */

                var layoutOuter = new StackLayout
                {
                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    VerticalContentAlignment = VerticalAlignment.Stretch,
                    Padding = 1,

                    Items =
                    {
                        new StackLayoutItem(new StackLayout()
                        {
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            BackgroundColor = SystemColors.Control, // without this may overlay the side border on Mac
                            Items =
                            {
                                new StackLayoutItem(this.pnlHeader = new StackLayout()
                                {
                                    Orientation = Orientation.Horizontal,
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    Padding = new Padding(6, 0, 0, this.Platform.IsMac ? 3 : 0),  //why is only needed on Mac ?!

                                    Items =
                                    {
                                        new StackLayoutItem(this.lblHeader = new Label
                                        {
                                            Font = Eto.Drawing.SystemFonts.Bold(),
                                        }, false),
                                        null, //space                                        
                                        this.btnExpandCollapse,
                                    }
                                }, false),

                                new StackLayoutItem(this.pnlCollapsibleArea = new StackLayout()
                                {
                                    HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                    BackgroundColor = ThemeManager.CurrentTheme.LaunchPad_PaneBackColor,

                                    Items =
                                    {
                                        new StackLayoutItem(this.pnlItems = new StackLayout
                                        {
                                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                            Padding = new Padding(5, 12, 5, 0),
                                            Spacing = 8
                                        }, true),
                                    }
                                }, false)
                            }
                        }, false),
                    }
                };

                // In this look the header label is bold, and the collapsible area starts with the
                // theme's pane colour. The 1px outer padding is the strip that BorderColor later
                // fills.
                this.Content = layoutOuter;
            }
        }

        #endregion construction and initialization


        #region public methods

        /// <summary>
        /// Appends each link to pnlItems in array order, after any links added earlier. An empty
        /// array adds nothing, and a null array throws in the foreach.
        /// </summary>
        public void AddLinks(CustomImageLinkButton[] links)
        {
            foreach (var link in links)
                this.pnlItems.Items.Add(link);
        }

        /// <summary>
        /// Picks the tooltip from the area's current visibility, so the texts can be set or changed
        /// in either state. E.g. after a click has collapsed the section, this call sets the
        /// tooltip to the expand text.
        /// </summary>
        public void UpdateTexts(string headerText, string collapse, string expand)
        {
            this.lblHeader.Text = headerText;

            this.collapseTooltipText = collapse;
            this.expandTooltipText = expand;
            this.btnExpandCollapse.ToolTip = this.pnlCollapsibleArea.Visible ? this.collapseTooltipText : this.expandTooltipText;
        }
        #endregion public methods

    }
}
