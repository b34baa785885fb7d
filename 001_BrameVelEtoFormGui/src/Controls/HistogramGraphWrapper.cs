/*
 * Wraps a histogram graph in a panel and adds a right-click menu for choosing the mouse mode,
 * copying or saving the chart image, and stepping the zoom. The graph keeps all display state.
 * Properties and public methods pass straight through to it, and menu commands change it directly
 * and then repaint. The menu items are bound to commands whose Executed handlers do the work.
 * Captions are loaded once in the constructor. The menu itself is rebuilt each time the graph gets
 * a right-button press.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.IO;
using BrameVel.BL.Histogram;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Controls
{
    public class HistogramGraphWrapper : Panel
    {
        #region Fields

        /// <summary>
        /// The only holder of display state: mode, colours, zoom factors and data all live on this
        /// graph, not on the wrapper.
        /// </summary>
        private HistogramGraph histogramGraph;

        #endregion Fields

        #region Menu Specific

        private ContextMenu contextMenu;
        private RadioMenuItem miModeZoom;
        private RadioMenuItem miModeMove;
        private ButtonMenuItem miCopy;
        private ButtonMenuItem miSaveImageAs;
        private ButtonMenuItem miZoomIn;
        private ButtonMenuItem miZoomOut;
        private ButtonMenuItem miZoomReset;
        private Command cmdModeZoom;
        private Command cmdModeMove;
        private Command cmdCopy;
        private Command cmdSaveImageAs;
        private Command cmdZoomIn;
        private Command cmdZoomOut;
        private Command cmdZoomReset;
        private Bitmap bmpModeZoom;
        private Bitmap bmpModeMove;
        private Bitmap bmpCopy;
        private Bitmap bmpSaveImageAs;
        private Bitmap bmpZoomIn;
        private Bitmap bmpZoomOut;
        private Bitmap bmpZoomReset;

        #endregion

        #region Constructors
        public HistogramGraphWrapper()
        {
            // The graph fills the whole panel, so mouse input, including the right-click that
            // opens the menu, arrives on the graph rather than the wrapper.
            Content = histogramGraph = new HistogramGraph();

            contextMenu = new ContextMenu();

            cmdModeZoom = new Command { Image = bmpModeZoom };
            cmdModeMove = new Command { Image = bmpModeMove };
            cmdCopy = new Command { Image = bmpCopy };
            cmdSaveImageAs = new Command { Image = bmpSaveImageAs };
            cmdZoomIn = new Command { Image = bmpZoomIn };
            cmdZoomOut = new Command { Image = bmpZoomOut };
            cmdZoomReset = new Command { Image = bmpZoomReset };

            // Each item runs its command's Executed handler, so the menu and any other user of a
            // command share one code path.
            miModeZoom = new RadioMenuItem { Command = cmdModeZoom };
            miModeMove = new RadioMenuItem { Command = cmdModeMove };
            miCopy = new ButtonMenuItem { Command = cmdCopy };
            miSaveImageAs = new ButtonMenuItem { Command = cmdSaveImageAs };
            miZoomIn = new ButtonMenuItem { Command = cmdZoomIn };
            miZoomOut = new ButtonMenuItem { Command = cmdZoomOut };
            miZoomReset = new ButtonMenuItem { Command = cmdZoomReset };

            cmdModeZoom.Executed += new EventHandler<EventArgs>(cmdModeZoom_Executed);
            cmdModeMove.Executed += new EventHandler<EventArgs>(cmdModeMove_Executed);
            cmdCopy.Executed += new EventHandler<EventArgs>(cmdCopy_Executed);
            cmdSaveImageAs.Executed += new EventHandler<EventArgs>(cmdSaveImageAs_Executed);
            cmdZoomIn.Executed += new EventHandler<EventArgs>(cmdZoomIn_Executed);
            cmdZoomOut.Executed += new EventHandler<EventArgs>(cmdZoomOut_Executed);
            cmdZoomReset.Executed += new EventHandler<EventArgs>(cmdZoomReset_Executed);
            // Only the graph's MouseDown is wired here; the menu is assembled inside that handler,
            // not in the constructor.
            histogramGraph.MouseDown += new EventHandler<MouseEventArgs>(histogramGraph_MouseDown);

            // Zoom starts checked in the menu; the graph's own Mode is not set at this point.
            miModeZoom.Checked = true;
            // Called once so every item has a caption before the menu is first shown.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Captions are read from the resources of the WinForms HistogramGraphWrapper type, keyed
        /// by item name. The two mode items get only Text, while the other five also copy the
        /// string into their command's MenuText.
        /// </summary>
        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Controls.HistogramGraphWrapper));

            miModeZoom.Text = resources.GetString("miModeZoom.Text");
            miModeMove.Text = resources.GetString("miModeMove.Text");
            miCopy.Text = cmdCopy.MenuText = resources.GetString("miCopy.Text");
            miSaveImageAs.Text = cmdSaveImageAs.MenuText = resources.GetString("miSaveImageAs.Text");
            miZoomIn.Text = cmdZoomIn.MenuText = resources.GetString("miZoomIn.Text");
            miZoomOut.Text = cmdZoomOut.MenuText = resources.GetString("miZoomOut.Text");
            miZoomReset.Text = cmdZoomReset.MenuText = resources.GetString("miZoomReset.Text");
        }

        #endregion Constructors

        #region Properties

        public string NoGraphAvailable
        {
            get { return histogramGraph.NoGraphAvailable; }
            set { histogramGraph.NoGraphAvailable = value; }
        }

        /// <summary>
        /// Setting Mode here changes only the graph, so the Checked state of the mode menu items is
        /// not updated.
        /// </summary>
        public HistogramGraph.MouseMode Mode
        {
            get { return histogramGraph.Mode; }
            set { histogramGraph.Mode = value; }
        }

        public Color BackgroundGraphColor
        {
            get { return histogramGraph.BackgroundGraphColor; }
            set { histogramGraph.BackgroundGraphColor = value; }
        }

        public Color BorderColor
        {
            get { return histogramGraph.BorderColor; }
            set { histogramGraph.BorderColor = value; }
        }

        public Color BarColor
        {
            get { return histogramGraph.BarColor; }
            set { histogramGraph.BarColor = value; }
        }

        public float ZoomFactorX
        {
            get { return histogramGraph.ZoomFactorX; }
            set { histogramGraph.ZoomFactorX = value; }
        }

        public float ZoomFactorY
        {
            get { return histogramGraph.ZoomFactorY; }
            set { histogramGraph.ZoomFactorY = value; }
        }

        #endregion Properties

        #region Public methods

        public void Reset()
        {
            histogramGraph.Reset();
        }

        public void DisplayData<T>(HistoBucketCollection<T> bucketCollection)
        {
            histogramGraph.DisplayData<T>(bucketCollection);
        }

        public void NoHistogramAvailable()
        {
            histogramGraph.NoHistogramAvailable();
        }

        public Bitmap GetImage()
        {
            return histogramGraph.GetImage();
        }

        #endregion Public methods

        #region Event handlers

        /// <summary>
        /// No shared radio group is set on the two mode items, so each mode handler clears the
        /// other item's check itself.
        /// </summary>
        private void cmdModeZoom_Executed(object sender, EventArgs e)
        {
            histogramGraph.Mode = HistogramGraph.MouseMode.Zoom;
            miModeMove.Checked = false;
        }

        private void cmdModeMove_Executed(object sender, EventArgs e)
        {
            histogramGraph.Mode = HistogramGraph.MouseMode.Move;
            miModeZoom.Checked = false;
        }

        /// <summary>
        /// Each step adds 0.1 to both axes, so 1.0 becomes 1.1. Invalidate makes the graph repaint
        /// with the new factors.
        /// </summary>
        private void cmdZoomIn_Executed(object sender, EventArgs e)
        {
            histogramGraph.ZoomFactorX += 0.1f;
            histogramGraph.ZoomFactorY += 0.1f;
            histogramGraph.Invalidate();
        }

        /// <summary>
        /// Same step as zoom in but subtracted from both axes, so 1.1 goes back to 1.0.
        /// </summary>
        private void cmdZoomOut_Executed(object sender, EventArgs e)
        {
            histogramGraph.ZoomFactorX -= 0.1f;
            histogramGraph.ZoomFactorY -= 0.1f;
            histogramGraph.Invalidate();
        }

        /// <summary>
        /// Hands the reset to the graph, then repaints so the restored view shows at once.
        /// </summary>
        private void cmdZoomReset_Executed(object sender, EventArgs e)
        {
            histogramGraph.Reset();
            histogramGraph.Invalidate();
        }

        /// <summary>
        /// Fills in export options, gets a target path from CommonUIHelper.OpenSaveDialog, then
        /// renders the graph and saves it in a format picked from the path's extension.
        /// </summary>
        private void cmdSaveImageAs_Executed(object sender, EventArgs e)
        {
            ExportParams ep = new ExportParams();
            ep.ExportType = ExportType.Image;
            ep.Title = Strings.SaveImageAs;
            ep.DefaultExt = "*.png";
            ep.Filter = "PNG Files|*.png";
            // Five file types are offered, and DefaultFilterIndex 0 preselects the PNG entry.
            ep.Filters = new string[] { "PNG Files|.png", "BMP Files|.bmp", "GIF Files|.gif", "JPEG Files|.jpg", "TIFF Files|.tiff" };
            ep.DefaultFilterIndex = 0;
            ep.FileName = Strings.Untitled;
            String filePath = CommonUIHelper.OpenSaveDialog(ep);

            // A null or empty path from the dialog ends the handler without writing anything.
            if (String.IsNullOrEmpty(filePath))
            {
                return;
            }

            // PNG is the fallback format. Extensions are compared case-insensitively, so
            // "graph.JPG" maps to JPEG, while "graph.tif" or a name with no extension stays PNG.
            ImageFormat imageFormat = ImageFormat.Png;

            if (String.Compare(Path.GetExtension(filePath), ".tiff", true) == 0)
                imageFormat = ImageFormat.Tiff;
            else if (String.Compare(Path.GetExtension(filePath), ".bmp", true) == 0)
                imageFormat = ImageFormat.Bitmap;
            else if (String.Compare(Path.GetExtension(filePath), ".gif", true) == 0)
                imageFormat = ImageFormat.Gif;
            else if (String.Compare(Path.GetExtension(filePath), ".jpg", true) == 0)
                imageFormat = ImageFormat.Jpeg;
            else if (String.Compare(Path.GetExtension(filePath), ".jpeg", true) == 0)
                imageFormat = ImageFormat.Jpeg;

            histogramGraph.GetImage().Save(filePath, imageFormat);
        }

        private void cmdCopy_Executed(object sender, EventArgs e)
        {
            // The image is rendered fresh on each copy and placed on the system clipboard through
            // a new Clipboard instance.
            Bitmap bmp = histogramGraph.GetImage();
            Clipboard clipboard = new Clipboard();
            clipboard.Image = bmp;
        }

        private void histogramGraph_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a press whose Buttons value equals Alternate opens the menu; other buttons pass
            // through untouched.
            if (e.Buttons == MouseButtons.Alternate)
            {
                // Clearing before adding keeps repeated right-clicks from stacking duplicate
                // items. Separators split the items into mode, export and zoom groups.
                contextMenu.Items.Clear();
                contextMenu.Items.Add(miModeZoom);
                contextMenu.Items.Add(miModeMove);
                contextMenu.Items.AddSeparator();
                contextMenu.Items.Add(miCopy);
                contextMenu.Items.Add(miSaveImageAs);
                contextMenu.Items.AddSeparator();
                contextMenu.Items.Add(miZoomIn);
                contextMenu.Items.Add(miZoomOut);
                contextMenu.Items.Add(miZoomReset);
                contextMenu.Show(this);
            }
        }
        #endregion Event handlers
    }
}
