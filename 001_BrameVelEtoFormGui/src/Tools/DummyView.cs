/*
 * Eto panel that satisfies IView and ITabFormRef by only storing the name, controller and tab form
 * assigned to it, optionally displaying one passed-in control.
 */
using Eto.Forms;
using BrameVel.EtoFormGui.Forms;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Tools
{
    public class DummyView: Panel, IView, ITabFormRef
    {
        public string Name { get; set; }
        private IController controller;
        private ITabForm tabForm;
        public IController Controller { get => controller; set => controller = value; }
        public ITabForm TabForm { get => tabForm; set => tabForm = value; }

        public DummyView()
        {
        }

        public DummyView(Control control)
        {
            // The given control fills the panel as its sole content.
            Content = control;
        }
    }
}
