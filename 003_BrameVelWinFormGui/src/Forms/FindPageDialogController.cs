using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrameVel.BL.SearchStuff;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using System.Threading;

namespace BrameVel.WinFormGui.Forms
{
  /// <summary>
  /// Runs page searches on a background thread and reports progress to the dialog.
  /// </summary>
  public class FindPageDialogController
  {
    readonly IFindPageDialogView view;
    private PageSearcher pageSearcher;
    private SplitProgressController pbLoad;
    /// <summary>
    /// Constructor.
    /// </summary>
    public FindPageDialogController(IFindPageDialogView view)
    {
      this.view = view;
      this.pbLoad = this.view.GetSplitProgress().Controller;

      this.pageSearcher = new PageSearcher();
      this.pageSearcher.PercentageChanged += new EventHandler<BL.ProgressionEventArgs>(pageSearcher_PercentageChanged);
    }

    /// <summary>
    /// Find all pages matching search criteria, and adds them to the result ListView.
    /// </summary>
    public void DoFindAll()
    {
      // Read searchPageCriteria from the gui controls
      SearchPageCriteria sc = view.GetSearchPageCriteria();
      
      // Validate searchPageCriteria
      if (string.IsNullOrEmpty(sc.FindWhat))
      {
        view.SetErrorFindWhat(BrameVel.WinFormGui.Resources.Strings.FindPageDialog_EnterQuery);
        return;
      }

      // At least one place to search must be chosen, or no page could match.
      if (!sc.InUrl && !sc.InTitle && !sc.InDescription && !sc.InHtml && !sc.InPageText)
      {
        string message = BrameVel.WinFormGui.Resources.Strings.FindPageDialog_SelectOneOption;
        view.SetErrorFindOptions(message);
        return;
      }

      // Set this as member of FindPageDialogController
      this.SearchCriteria = sc;

      // Show/progress and sent it to 0
      view.ProgressBarShow();

      // Backup culture
      var culture = Thread.CurrentThread.CurrentUICulture;
      // Instantiate new backgound thread to Find matching rows
      Thread thread = new Thread(
        () => {
          // Runs on the worker thread, so the view has to handle calls from a non-UI thread.
          view.SetControlsEnabled(false);

          // Restore culture
          Thread.CurrentThread.CurrentUICulture = culture;

          // Failures are caught and passed to the view together with the result instead of ending
          // the thread unhandled.
          Exception ex = null;
          List<CrawledPage> result = null;
          try
          {
            result = pageSearcher.GetFilteredList(sc, this.InitialList);
          }
          catch (Exception e)
          {
            ex = e;
          }
          finally
          {
            // After a cancel the outcome is dropped so a closing dialog is not updated.
            if (!view.DidUserCancel)
            {
              this.view.FinalizeGetFilteredListException(result, ex);
            }
          }
      });

      // A background thread does not keep the process alive if the app exits during a search.
      thread.IsBackground = true;
      thread.Start();
    }

    void pageSearcher_PercentageChanged(object sender, BL.ProgressionEventArgs e)
    {
      // Raised by the searcher, possibly from the worker thread.
      this.pbLoad.Percentage = e.Percentage;
    }



    #region GETTERS
    /// <summary>
    /// Stops query fire event to backgroundworker and ask to cancel the task.
    /// </summary>
    public void Stop()
    {
      // Stop is passed on only while the searcher reports it is looping; otherwise calling it does
      // nothing.
      if (this.IsSearchRunning)
      {
        this.pageSearcher.Stop();
      }
    }

    public bool IsSearchRunning
    {
      get { return this.pageSearcher != null && this.pageSearcher.Looping; }
    }

    public void FormClosing()
    {
      Stop();
    }

    #endregion


    #region PROPERTIES
    public SearchPageCriteria SearchCriteria
    {
      get;
      private set;
    }

    /// <summary>
    /// The collection searched; it has to be set before DoFindAll runs.
    /// </summary>
    public ICollection<CrawledPage> InitialList
    {
      get;
      set;
    }

    public ICollection<CrawledPage> ResultList
    {
      get;
      set;
    }
    #endregion
  }
}
