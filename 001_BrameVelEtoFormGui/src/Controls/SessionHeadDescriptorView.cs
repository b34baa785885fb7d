/*
 * Panel that shows a session's start URL and name in two read-only text boxes below their labels.
 * A SessionHeadDescriptorController is created on the panel once the controls exist. The setters
 * hand their text updates to SafeEtoGui.SafePost instead of writing the boxes directly.
 */
using System;
using System.Text;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using Eto.Forms;
using Eto.Drawing;
using System.ComponentModel;

namespace BrameVel.EtoFormGui.Controls
{
    public class SessionHeadDescriptorView : Panel, ISessionHeadDescriptorView
    {
        private Label lblStartURL;
        private TextBox txtStartURL;
        private Label lblSessionName;
        private TextBox txtSessionName;

        public SessionHeadDescriptorController Controller { get; set; }

        public SessionHeadDescriptorView()
        {
            InitializeComponent();

            // Created after InitializeComponent, so the controls exist before the controller
            // receives this view.
            this.Controller = new SessionHeadDescriptorController(this);

            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        private void Instance_LanguageChanged(object sender, System.EventArgs e)
        {
            // Label texts come from the resources of SessionHeadDescriptor, not of this class, and
            // replace the texts set in InitializeComponent.
            ComponentResourceManager Resources = new ComponentResourceManager(typeof(SessionHeadDescriptor));

            //translate
            lblSessionName.Text = Resources.GetString("lblSessionName.Text");
            lblStartURL.Text = Resources.GetString("lblStartURL.Text");
        }
        
        public void SetStartURL(string startURL)
        {
            SafeEtoGui.SafePost(() =>
            {
                txtStartURL.Text = startURL;
            });
        }

        public void SetSessionName(string sessionName)
        {
            SafeEtoGui.SafePost(() =>
            {
                txtSessionName.Text = sessionName;
            });   
        }

        private void InitializeComponent()
        {
            var layout = new TableLayout();
            layout.Spacing = new Size(8, 0);

            layout.Rows.Add(new TableRow(
                new TableCell(lblStartURL = new Label { Text = "Start URL:" }, true),
                new TableCell(lblSessionName = new Label { Text = "Session Name:" }, true)));

            layout.Rows.Add(new TableRow(
                new TableCell(txtStartURL = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, Width = 330 }, true),
                new TableCell(txtSessionName = new TextBox { ReadOnly = true, BackgroundColor = SystemColors.Control, Width = 200 }, true)));

            this.Content = layout;
        }
    }
}
