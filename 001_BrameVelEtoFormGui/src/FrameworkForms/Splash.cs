/*
 * Shows a borderless, fixed-position splash window held as a process-wide singleton. It starts the
 * main form once it is shown and fades itself out when asked to close. OnShown captures the UI
 * SynchronizationContext. A System.Timers.Timer ticks on pool threads and changes opacity only
 * through posts to that context. CloseForm flips the fade direction and restarts the timer, and
 * the timer closes the window once opacity reaches zero. The Set* methods write labels directly
 * until a context is captured, and post through it afterwards.
 */
using System;
using System.Threading;
using System.Timers;

using Eto.Drawing;
using Eto.Forms;

using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.FrameworkForms;

namespace BrameVel.EtoFormGui.FrameworkForms
{
  public class Splash : Form, ISplash, ISplashView, BrameVel.WinFormGui.Forms.IView
  {
    private SplashController controller;

    /// <summary>
    /// Stays null until OnShown or SetSynchronizationContext runs on the UI thread. While it is
    /// null, the Set* methods write to the labels directly.
    /// </summary>
    private SynchronizationContext syncCtx = null;

    #region Singleton 

    private static Splash splash;

    /// <summary>
    /// Per-tick opacity steps. CloseForm turns the increment into the negated decrement, and that
    /// sign is what timer_Tick uses to choose between fading in and fading out.
    /// </summary>
    private double opacityIncrement = 0.05, opacityDecrement = 0.08;

    /// <summary>
    /// Opacity is tracked here rather than read back from the window, because every window access
    /// has to be posted to the UI context.
    /// </summary>
    private double opacity;

    private System.Timers.Timer timer;

    private const int timerInterval = 50;
    private Splash()
    {
      bmpLogo = Bitmap.FromResource("BrameVel.EtoFormGui.Images.BrameVel-Logo-600x300.png");

      InitializeComponent();

      lblCopyright.TextColor = lblFeedback.TextColor = lblVersion.TextColor = lblVersionType.TextColor = Color.FromArgb(79, 170, 34, 255);

      opacity = 1.0;
      Opacity = opacity;

      timer = new System.Timers.Timer();
      timer.Elapsed += timer_Tick;
      timer.Interval = timerInterval;

      // Publishes the instance, so Instance and the static checks see it even when the constructor
      // is reached through ShowSplashScreen.
      splash = this;
    }

    private void CreateMyMainForm()
    {
      //Eto applikáció létrehozva
      Application.Instance.AsyncInvoke(() =>
      {
        // Touching the singleton forces it to be created on the UI thread, before the main form
        // exists.
        _ = SingleInstanceController.Instance;

        var mainForm = new MainForm();
        EtoApp.Instance.MainForm = mainForm;
        Application.Instance.MainForm = mainForm;

        WinFormGui.ObjectModel.TheApp.Instance.CommonUIHelper.MainForm = mainForm;
        
        //Loading Combobox data and other things
        System.Threading.Thread backgroundThread = new System.Threading.Thread(mainForm.Start);
        // mainForm.Start runs on its own STA thread, so its loading work does not block the UI
        // thread while the main form is shown.
        backgroundThread.SetApartmentState(System.Threading.ApartmentState.STA);
        backgroundThread.Start();

        mainForm.Show();

        // The splash is raised again so it stays in front of the newly shown main form.
        this.BringToFront();      
      });
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // OnShown runs on the UI thread, so this captures the context that the timer and the Set*
      // methods post back to.
      syncCtx = SynchronizationContext.Current;

      // The main form is only created on the first show, when no main form is registered yet.
      if (EtoApp.Instance.MainForm == null)
      {
        //Start sequence           
        Thread appThread = new System.Threading.Thread(CreateMyMainForm);
        appThread.SetApartmentState(ApartmentState.STA);
        appThread.Start();
      }

      // Opacity starts at 1.0 with a positive increment, so the first tick simply stops the timer.
      // The fade only takes effect after CloseForm.
      timer.Start();
    }

    /// <summary>
    /// This creates the instance only on the first call. The show flag is honoured only on that
    /// creating call, and later calls return the existing instance.
    /// </summary>
    public static Splash ShowSplashScreen(bool show = false)
    {
      if (splash == null)
      {
        splash = new Splash();
        if (show)
        {
          splash.Show();
          splash.SetSynchronizationContext();
        }
      }

      return splash;
    }

    public void SetSynchronizationContext()
    {
      if (syncCtx == null)
      {
        syncCtx = SynchronizationContext.Current;
      }
    }

    public static Splash Instance
    {
      get { return splash; }
    }

    #endregion Singleton

    public void CloseForm()
    {
      SafeEtoGui.SafePost(syncCtx, obj =>
      {
        if (splash != null)
        {
          // Fading out from 1.0 at 0.08 per 50 ms tick, opacity passes 0.04 and then -0.04 on the
          // 13th tick. The 14th tick stops the timer and closes the window, about 0.7 s in total.
          splash.opacityIncrement = -splash.opacityDecrement;
          timer.Start();
        }       
      }, null);
    }

    /// <summary>
    /// Elapsed fires on a thread-pool thread, so this method changes only the opacity field and
    /// posts every window change to the UI context.
    /// </summary>
    private void timer_Tick(object sender, ElapsedEventArgs e)
    {
      if (opacityIncrement > 0)
      {
        if (opacity < 1.0)
        {
          opacity += opacityIncrement;
          SafeOpacity = opacity;
        }
        else
          timer.Stop();
      }
      else
      {
        if (opacity > 0.0)
        {
          opacity += opacityIncrement;
          SafeOpacity = opacity;
        }
        else
        {
          timer.Stop();
          SafeClose();
        }
      }
    }

    private void SafeClose()
    {
      SafeEtoGui.SafePost(syncCtx, obj =>
      {
        // The static reference is cleared before closing, so a later ShowSplashScreen builds a new
        // splash.
        splash = null;
        Close();
      }, null);
    }

    private double SafeOpacity
    {
      get
      {
        double val = 0;

        SafeEtoGui.SafePost(syncCtx, obj =>
        {
          val = Opacity;
        }, null);

        return val;
      }
      set
      {
        SafeEtoGui.SafePost(syncCtx, obj =>
        {
          Opacity = value;
        }, null);
      }
    }

    /// <summary>
    /// Before the UI context is captured, the label is written directly on the calling thread;
    /// afterwards, the write is posted.
    /// </summary>
    public void SetVersionType(string versionType)
    {
      if (syncCtx == null)
        lblVersionType.Text = versionType;
      else
      {
        SafeEtoGui.SafePost(syncCtx, obj =>
        {
          lblVersionType.Text = versionType;
        }, null);
      }
    }

    public void SetCopyright(string copyright)
    {
      if (syncCtx == null)
        lblCopyright.Text = copyright;
      else
      {
        SafeEtoGui.SafePost(syncCtx, obj =>
        {
          lblCopyright.Text = copyright;
        }, null);
      }
    }
    
    public void SetFeedback(string feedback)
    {
      if (syncCtx == null)
        lblFeedback.Text = feedback;
      else
      {
        SafeEtoGui.SafePost(syncCtx, obj =>
        {
          lblFeedback.Text = feedback;
        }, null);
      }
    }
    
    public void SetVersion(string version)
    {
      // The suffix is appended before either branch, so both paths show the same text.
      version += " (Beta)";
      
      if (syncCtx == null)
        lblVersion.Text = version;
      else
      {
        SafeEtoGui.SafePost(syncCtx, obj =>
        {
          lblVersion.Text = version;
        }, null);
      }
    }

    #region IView Members

    public BrameVel.WinFormGui.Forms.IController Controller
    {
      get
      {
        return this.controller;
      }
      set
      {
        this.controller = (SplashController)value;
      }
    }

    #endregion

    #region Windows Form Designer generated code

    private ImageView imvLogo;
    private Label lblVersion;
    private Label lblCopyright;
    private Label lblVersionType;
    private Bitmap bmpLogo;
    private Label lblFeedback;
    private PixelLayout pl;

    /// <summary>
    /// The window is borderless, not resizable and hidden from the taskbar; it is topmost only on
    /// WPF. It is centred in the working area for the 600x300 logo, so a 1920x1040 area gives a
    /// location of (660, 370). The labels are absolutely positioned over the image in a
    /// PixelLayout.
    /// </summary>
    private void InitializeComponent()
    {
      WindowStyle = WindowStyle.None;
      Resizable = false;
      if (Platform.IsWpf)
        Topmost = true;
      ShowInTaskbar = false;

      // Bound inside the "Taskbar Working Area"
      var scr = Screen;

      Location = new Point((int) (scr.WorkingArea.Width - 600) / 2, (int) (scr.WorkingArea.Height - 300) / 2);

      imvLogo = new ImageView()
      {
        Image = bmpLogo,
        Size = new Size(600, 300)
      };

      lblVersion = new Label();
      lblCopyright = new Label();
      lblFeedback = new Label();

      lblVersionType = new Label()
      {
        Size = new Size(405, 20),
        TextAlignment = TextAlignment.Right,
        Font = new Font("Arial", Platform.IsMac ? 16 : 12f, FontStyle.None, FontDecoration.None)
      };

      //create a fixed layout
      pl = new PixelLayout();
      pl.BackgroundColor = Colors.White;
      pl.Add(this.imvLogo, new Point(0, 0));
      pl.Add(this.lblVersion, new Point(12, 9));
      pl.Add(this.lblCopyright, new Point(12, 25));
      pl.Add(this.lblFeedback, new Point(65, 273));
      pl.Add(this.lblVersionType, new Point(139, Platform.IsMac ? 267 : 266));

      Content = pl;
    }

    #endregion
  }
}
