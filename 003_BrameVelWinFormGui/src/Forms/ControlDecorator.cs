/*
 * Hooks a NativeWindow onto a control's window handle so subclasses can see its messages. The
 * handle is taken when the control creates it and let go when it is destroyed. All three
 * subscriptions are removed once the control is disposed.
 */
using System;
using System.Windows.Forms;

namespace BrameVel.WinFormGui.Forms
{
  internal class ControlDecorator<T> : NativeWindow 
    where T : Control
  {
    private T control;
    protected T DecoratedControl
    {
      get { return this.control;  }
    }
    protected ControlDecorator(T control)
    {
      this.control = control;
      control.HandleCreated += new EventHandler(control_HandleCreated);
      control.HandleDestroyed += new EventHandler(control_HandleDestroyed);
      control.Disposed += new EventHandler(control_Disposed);
    }
    void control_Disposed(object sender, EventArgs e)
    {
      T c = sender as T;
      c.HandleCreated -= new EventHandler(control_HandleCreated);
      c.HandleDestroyed -= new EventHandler(control_HandleDestroyed);
      c.Disposed -= new EventHandler(control_Disposed);
    }
    private void control_HandleDestroyed(object sender, EventArgs e)
    {
      this.ReleaseHandle();
    }

    private void control_HandleCreated(object sender, EventArgs e)
    {
      // HandleCreated fires again whenever the control recreates its handle, so each new handle
      // gets reattached here.
      this.AssignHandle((sender as T).Handle);
    }
  }
}
