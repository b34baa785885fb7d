using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using BrameVel.BL.XmlSitemaps;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    public class XmlSitemapExportOptionsUIView : Eto.Forms.Panel, IXmlSitemapExportOptionsUIView
    {
        private XmlSitemapExportOptionsUIController controller;

        private Eto.Forms.CheckBox chkSkipNonCanonical;
        private Eto.Forms.CheckBox chkAddPriority;
        private Eto.Forms.GroupBox grpLevel;
        private Eto.Forms.Label lblExplainNullPriority;

        private Eto.Forms.Label lblDepth2nd;

        private Eto.Forms.Label lblDepth1st;
        private Eto.Forms.NumericUpDown nudPriorityLev2nd;
        private Eto.Forms.NumericUpDown nudPriorityLev1st;
        private Eto.Forms.NumericUpDown nudPriorityLevHP;
        private Eto.Forms.Label lblDepthHome;
        private Eto.Forms.GroupBox grpOrderBy;
        private Eto.Forms.RadioButton rbOrderByAlphabet;
        private Eto.Forms.RadioButton rbOrderByCrawlProg;
        private Eto.Forms.CheckBox chkUseCanonical;
        private Eto.Forms.CheckBox chkSkipNon200;
        private Eto.Forms.CheckBox chkSkipNoIndex;

        public XmlSitemapExportOptionsUIView()
        {
            InitializeComponent();

            this.Load += (sender, e) =>
            {
                this.controller.FormLoad();
            };
            

            
            this.chkSkipNonCanonical.CheckedChanged += (sender, e) =>
            {
                this.controller.ChkSkipNonCanonical_CheckedChanged();
            };

            
            this.rbOrderByCrawlProg.CheckedChanged += (sender, e) =>
            {
                this.controller.RbOrderByCrawlProg_CheckedChanged();
            };

            
            this.rbOrderByAlphabet.CheckedChanged += (sender, e) =>
            {
                this.controller.RbOrderByAlphabet_CheckedChanged();
            };

            
            this.chkAddPriority.CheckedChanged += (sender, e) =>
            {
                this.controller.ChkAddPriority_CheckedChanged();
            };

            
            this.Instance_LanguageChanged(this, EventArgs.Empty);

        }
        public event EventHandler<HeightChangedEventArgs> HeightChanged;

        protected void OnHeightChanged(HeightChangedEventArgs e)
        {
            EventHandler<HeightChangedEventArgs> handler = HeightChanged;
            if (handler != null)
                handler(this, e);
        }
        
        public XmlSitemapExportOptionsUIController Controller
        {
            get
            {
                return this.controller;
            }
            set
            {
                this.controller = value;
            }
        }
        
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XmlSitemapExportOptionsUI));
            this.chkSkipNonCanonical.Text = resources.GetString("chkSkipNonCanonical.Text");
            this.chkAddPriority.Text = resources.GetString("chkAddPriority.Text");
            this.chkUseCanonical.Text = resources.GetString("chkUseCanonical.Text");
            this.chkSkipNon200.Text = resources.GetString("chkSkipNon200.Text");
            this.chkSkipNoIndex.Text = resources.GetString("chkSkipNoIndex.Text");
            this.grpLevel.Text = resources.GetString("grpLevel.Text");
            this.grpOrderBy.Text = resources.GetString("grpOrderBy.Text");
            this.lblExplainNullPriority.Text = resources.GetString("lblExplainNullPriority.Text");
            this.lblDepth2nd.Text = resources.GetString("lblDepth2nd.Text");
            this.lblDepth1st.Text = resources.GetString("lblDepth1st.Text");
            this.lblDepthHome.Text = resources.GetString("lblDepthHome.Text");
            this.rbOrderByAlphabet.Text = resources.GetString("rbOrderByAlphabet.Text");
            this.rbOrderByCrawlProg.Text = resources.GetString("rbOrderByCrawlProg.Text");
        }

        public void ShowSkipNon200Option(Boolean show)
        {
            this.chkSkipNon200.Visible = show;
        }
        public void ShowSkipNoIndexOption(Boolean show)
        {
            this.chkSkipNoIndex.Visible = show;
        }
        public void SetGrpLevelEnabled(Boolean enabled)
        {
            this.grpLevel.Enabled = enabled;
        }
        public Boolean GetAddPriorityValue()
        {
            return this.chkAddPriority.Checked.Value;
        }
        public Boolean OrderByCrawlProg_Checked { get { return this.rbOrderByCrawlProg.Checked; } set { this.rbOrderByCrawlProg.Checked = value; } }
        public Boolean OrderByAlphabet_Checked { get { return this.rbOrderByAlphabet.Checked; } set { this.rbOrderByAlphabet.Checked = value; } }
        
        
        public XmlSitemapExportOptions GetSitemapOptions()
        {
            XmlSitemapExportOptions retVal = new XmlSitemapExportOptions();
            retVal.AddPriority = (Boolean)(this.chkAddPriority.Checked.HasValue ? this.chkAddPriority.Checked.Value : false);
            retVal.PriorityHomePage = (Decimal)this.nudPriorityLevHP.Value;
            retVal.PriorityLevel1st = (Decimal)this.nudPriorityLev1st.Value;
            retVal.PriorityLevel2nd = (Decimal)this.nudPriorityLev2nd.Value;
            retVal.UseCanonical = (Boolean)(this.chkUseCanonical.Checked.HasValue ? this.chkUseCanonical.Checked.Value : false);
            retVal.SkipNonCanonical = (Boolean)(this.chkSkipNonCanonical.Checked.HasValue ? this.chkSkipNonCanonical.Checked.Value : false); 
            retVal.SkipNon200 = (Boolean)(this.chkSkipNon200.Checked.HasValue ? this.chkSkipNon200.Checked.Value : false);
            retVal.SkipNoIndex = (Boolean)(this.chkSkipNoIndex.Checked.HasValue ? this.chkSkipNoIndex.Checked.Value : false);
            retVal.OrderAlphabetically = this.rbOrderByAlphabet.Checked;
            return retVal;
        }
        private void InitializeComponent()
        {
            this.grpOrderBy = new Eto.Forms.GroupBox();
            this.grpOrderBy.Text = "Export ordered by";
            this.grpOrderBy.Content = new Eto.Forms.StackLayout()
            {
                Padding = new Eto.Drawing.Padding(24, 0, 0, 6),
                Items = 
                {
                    new Eto.Forms.StackLayoutItem(this.rbOrderByCrawlProg = new Eto.Forms.RadioButton()
                                                { Checked = true,
                                                  Text = "Crawl order"},false),
                     new Eto.Forms.StackLayoutItem(this.rbOrderByAlphabet = new Eto.Forms.RadioButton()
                                                { Text = "Alphabetical order"},false)
                }
            };

            this.grpLevel = new Eto.Forms.GroupBox();
            this.grpLevel.Text = "Depth";
            this.grpLevel.Content = new Eto.Forms.StackLayout()
            {
                Padding = new Eto.Drawing.Padding(24, 0, 0, 6),
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Items =
                {
                    new Eto.Forms.TableLayout()
                    {
                        Spacing = new Eto.Drawing.Size(12,2),
                        Rows = {
                               new Eto.Forms.TableRow(new Eto.Forms.TableCell(this.lblDepthHome = new Eto.Forms.Label() { Text = "Home Page"}, true),
                                                        new Eto.Forms.TableCell(this.nudPriorityLevHP =  new Eto.Forms.NumericUpDown() { MinValue = 0.1, MaxValue = 1.0 , Value = 1.0, DecimalPlaces = 1, Width = 60}, false)),
                               new Eto.Forms.TableRow(new Eto.Forms.TableCell(this.lblDepth1st = new Eto.Forms.Label() { Text = "First level"}, true),
                                                        new Eto.Forms.TableCell(this.nudPriorityLev1st =  new Eto.Forms.NumericUpDown() { MinValue = 0.1, MaxValue = 1.0 , Value = 0.9, DecimalPlaces = 1, Width = 60}, false)),
                               new Eto.Forms.TableRow(new Eto.Forms.TableCell(this.lblDepth2nd = new Eto.Forms.Label() { Text = "Second level"}, true),
                                                        new Eto.Forms.TableCell(this.nudPriorityLev2nd =  new Eto.Forms.NumericUpDown() { MinValue = 0.1, MaxValue = 1.0 , Value = 0.7, DecimalPlaces = 1, Width = 60}, false))

                        }
                    },
                    new Eto.Forms.StackLayout()
                    {
                        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Right,
                        Items = {
                            new Eto.Forms.StackLayoutItem(this.lblExplainNullPriority = new Eto.Forms.Label()
                                                 { Text = "Values 0.5 are skipped"}, false),
                        }
                    }
                }
            };
            
            this.Content = new Eto.Forms.StackLayout() {
                HorizontalContentAlignment =  Eto.Forms.HorizontalAlignment.Stretch,
                Spacing = 6,
                Items = {
                    new Eto.Forms.StackLayout() {
                        Spacing = 2,
                        Items = {
                            new Eto.Forms.StackLayoutItem(this.chkUseCanonical = new Eto.Forms.CheckBox(){ Checked = true,
                                                                                                             Text = "Use Canonical path if exists"}
                                , false),
                            new Eto.Forms.StackLayoutItem(this.chkSkipNonCanonical = new Eto.Forms.CheckBox(){ Checked = true,
                                                                                                             Text = "Skip non-Canonical URLs"}
                                , false),
                            new Eto.Forms.StackLayoutItem(this.chkSkipNon200 =  new Eto.Forms.CheckBox(){ Checked = true,
                                                                                                             Text = "Skip non-'200 OK' URLs"}
                                , false),
                            new Eto.Forms.StackLayoutItem(this.chkSkipNoIndex = new Eto.Forms.CheckBox(){ Checked = true,
                                                                                                             Text = "Skip 'noindex' pages"}
                                , false),
                        }
                    },
                      new Eto.Forms.StackLayoutItem(this.grpOrderBy, true),

                    new Eto.Forms.StackLayout() {
                        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                        Items = {
                            new Eto.Forms.StackLayoutItem(this.chkAddPriority = new Eto.Forms.CheckBox(){ Checked = true,
                                                                                                Text = "Add Priority"}, false),
                            new Eto.Forms.StackLayoutItem(this.grpLevel, true)}
                    }
                }
            };

        }


    }

    public class HeightChangedEventArgs : EventArgs
    {
        private int diff;
        public HeightChangedEventArgs(int diff)
        {
            this.diff = diff;
        }
        public int Diff
        {
            get { return this.diff; }
        }
    }
}
