/*
 * Edits named custom filters in a tabbed form: it loads the filter collection, tracks one selected
 * filter and its position in the view's list, and runs the new, clone, load, save, delete, undo
 * and apply actions through the view interface. PrepareData fetches the collection and
 * LoadUIOnDataReady binds the current selection. An index of -1 marks a filter that is not yet
 * stored, and SaveFilter uses it to choose between replacing a filter and adding one. A dirty
 * flag, shown as a "* " prefix on the form title, makes closing ask whether to save, discard or
 * cancel. The edition-changed subscription made in the constructor is removed when the form
 * closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BrameVel.WinFormGui.Controls;
using BrameVel.BL.SearchStuff;
using System.Globalization;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Exceptions;
using BrameVel.Spider.DB;

namespace BrameVel.WinFormGui.Forms
{
  public class FilterCustomFormController : TabFormController, IRunnable, ICloseController
  {
    private IFilterCustomFormView view;
    private const string dirtyTag = "* ";
    private CustomFiltersEditorController customFiltersEditor;

    /// <summary>
    /// Position of the selected filter in the view's list; -1 means the filter has not been saved
    /// into the list yet.
    /// </summary>
    private int selectedCustomFilterIndex = -1;
    public bool isDirty = false;
    public CustomFilter selectedCustomFilter;
    /// <summary>
    /// Stays null until Instance_EditionChanged runs; the close prompt reads CanSaveCustomFilters
    /// from it.
    /// </summary>
    public IEditionMediator editionMediator = null;

    private CustomFilterNameChooser customFilterNameChooser = new CustomFilterNameChooser();

    public FilterCustomFormController(IFilterCustomFormView view)
      : base(view)
    {
      this.view = view;
      this.customFiltersEditor = view.GetcustomFiltersEditorController();
      DontUseLoadProgress = true;

      TheApp.Instance.EditionChanged += Instance_EditionChanged;
    }

    public void Instance_EditionChanged(object sender, ItemEventArgs<IEditionMediator> e)
    {
      // Falls back to the container's mediator when the event carries no mediator.
      editionMediator = (e != null && e.Item != null) ? e.Item : IocContainer.GetEditionMediator();
      view.EnableDisableButtons();
    }

    protected override void PrepareData()
    {
      // Null when the helper already handled an unsupported project file, and also when the
      // collection does not implement IList.
      view.CustomFilters = CustomFiltersHelper.GetCustomFilters() as IList;

      if (view.CustomFilters == null)
      {
        // It can occur if exception NotSupportedProjectFilePathException occurred in GetCustomFilters()
        // where was already presented a MessageBox to the user;
        string message = Strings.MessageBodyIncompatibleCustomFilterVersion
          + Environment.NewLine
          + Environment.NewLine
          + Strings.MessageBodyIncompatiblePrjUpdFailed;
          view.ShowMessageBoxError(message, Strings.MessageTitleSorry);
      }
      // Clearing the selection makes LoadUIOnDataReady bind an empty editor.
      this.selectedCustomFilter = null;
    }

    protected override void LoadUIOnDataReady()
    {
      // Data loading can finish after CloseForm has set the view to null or disposed it; then
      // nothing is bound.
      if (this.view == null || ((ICloseView)this.view).IsFormDisposed)
      {
        return;
      }

      base.LoadUIOnDataReady();
      view.BindCustomFilterToUI(this.selectedCustomFilter);
      view.EnableDisableButtons();
    }
   


    /// <summary>
    /// With the default index of -1, SaveFilter treats the filter as new and adds it.
    /// </summary>
    private void SetSelectedCustomFilter(CustomFilter customFilter, int customFilterIndex = -1)
    {
      this.selectedCustomFilterIndex = customFilterIndex;
      this.selectedCustomFilter = customFilter;
      view.BindCustomFilterToUI(this.selectedCustomFilter);
      view.EnableDisableButtons();
    }

    public void ApplyFilter()
    {
      // A filter needs at least one expression row before it can be applied.
      if (this.selectedCustomFilter == null ||  this.selectedCustomFilter.ExpressionList == null || this.selectedCustomFilter.ExpressionList.Count == 0)
      {
        // If the user clicks on "Apply", but the selectedCustomFilter is null (it's been cleared by Delete or Plus buttons)
        string thisFormText = view.ApplyFilterButtonText;
        string message = Strings.CustomFilterNoCriteria;
        view.ShowMessageBoxWarning(message, thisFormText);
        return;
      }

      // The selected filter is passed as the last argument of the tabular view command.
      TheApp.Instance.Commands.Invoke(CommandType.ViewTabular, null, null, StartProjectFormController.StartMode.LoadProject, null, null, null, -1, this.selectedCustomFilter);
    }

    public void SaveFilter()
    {
      if (this.selectedCustomFilter == null)
      {
        return;
      }

      // After view validation, a blank or whitespace name stops the save with an error on the name
      // box, and the dirty flag stays set.
      view.ValidateForm();
      if (string.IsNullOrWhiteSpace(this.selectedCustomFilter.Name))
      {
        view.SetTxtFilterNameErrorProvider(Strings.MessageEmptyNameNotAllowed);
        return;
      }


      // If the editor refuses to save, the list and the dirty flag are left unchanged.
      if (!this.customFiltersEditor.Save())
      {
        return;
      }

      if (this.selectedCustomFilterIndex > -1)
      {
        // it's already in the list..
        // ..so update it in the list and replace it into projectModel
        view.SetCustomFilter(this.selectedCustomFilterIndex, this.selectedCustomFilter);
      }
      else
      {
        // it's new .. 
        // ..so add it into the list, and update projectModel
        view.AddFilter(this.selectedCustomFilter);
        // The new filter is the last item, so with three filters already listed the index becomes
        // 3, and later saves replace it instead of adding it again.
        selectedCustomFilterIndex = view.FiltersCount() - 1;
      }

      SetDirty(false);
    }


    public void NewFilter()
    {
      SetDirty(true);

      // The name is null when CustomFilters is null or is not an IEnumerable<CustomFilter>.
      var n = customFilterNameChooser.CalculateANewName(this.view.CustomFilters as IEnumerable<CustomFilter>);
      // No index is given, so saving adds this filter as a new one.
      SetSelectedCustomFilter(new CustomFilter()
      {
        Name = n,
        Description = string.Empty,
        IsAnd = true
      });
    }

    public void NewFilterFromExistingToolStripMenuItem()
    {
      if (this.view.CustomFilters == null || this.view.CustomFilters.Count == 0)
      {
        this.view.ShowMessageBoxWarning(Strings.NoCustomFilters, Strings.MessageTitleWarning);
        return;
      }

      CustomFilter existingCustomFilter;
      int existingCustomFilterIndex;
      if (!this.view.ShowCustomFilterPicker(out existingCustomFilter, out existingCustomFilterIndex))
      {
        return;
      }

      // Avoids that restoring selectedCustomFilter as the row in the grid
      // is selected, restores the custom filter in the database read from database view again
      view.ProcessEvents = false;
      SetDirty(true);

      // The clone gets a fresh name and its own expression rows, so editing it leaves the stored
      // filter untouched; its index stays -1, so saving adds it.
      CustomFilter cloned = CloneCustomFilter(existingCustomFilter);
      SetSelectedCustomFilter(cloned);

      view.ProcessEvents = true;
    }

    private CustomFilter CloneCustomFilter(CustomFilter toBeCloned)
    {
      var n = customFilterNameChooser.CalculateANewName(this.view.CustomFilters as IEnumerable<CustomFilter>);
      CustomFilter newCustomFilter = new CustomFilter()
      {
        Name = n,
        Description = toBeCloned.Description,
        IsAnd = toBeCloned.IsAnd,
        ExpressionList = new List<ExpressionRow>()
      };
      foreach (var exRowToBePasted in toBeCloned.ExpressionList)
      {
        // Each copied row points back to the new filter, not to the source.
        newCustomFilter.ExpressionList.Add(CloneExpressionRow(newCustomFilter, exRowToBePasted));
      }

      return newCustomFilter;
    }
    private ExpressionRow CloneExpressionRow(CustomFilter customFilter, ExpressionRow toBeCloned)
    {
      ExpressionRow newExpressionRow = new ExpressionRow()
      {
        CaseSensitive = toBeCloned.CaseSensitive,
        CustomFilter = customFilter,
        Operator = toBeCloned.Operator,
        Property = toBeCloned.Property,
        Value = toBeCloned.Value,
        ValuePreparer = toBeCloned.ValuePreparer
      };

      return newExpressionRow;
    }

    public void LoadFilter()
    {
      if (this.view.CustomFilters == null || this.view.CustomFilters.Count == 0)
      {
        this.view.ShowMessageBoxWarning(Strings.NoCustomFilters, Strings.MessageTitleWarning);
        return;
      }

      CustomFilter customFilter;
      int customFilterIndex;
      // Only a confirmed pick replaces the current selection; cancelling leaves it untouched.
      if (!view.ShowCustomFilterPicker(out customFilter, out customFilterIndex))
      {
        return;
      }

      // As in NewFilterFromExistingToolStripMenuItem, view events are suspended while the picked
      // filter is bound.
      view.ProcessEvents = false;

      this.selectedCustomFilterIndex = customFilterIndex;
      SetSelectedCustomFilter(customFilter, customFilterIndex);

      view.ProcessEvents = true;
    }

    public void DeleteFilter()
    {
      // Only an explicit Yes deletes; No (false) and Cancel (null) both return here.
      bool? userAnswer = this.view.ShowShowMessageBoxYesNoCancel(String.Format(CultureInfo.InvariantCulture, Strings.ConfirmCustomFilterDeletion, selectedCustomFilter.Name), Strings.MessageTitleWarning);
      if (userAnswer != true)
      {
        return;
      }

      view.RemoveFilter(this.selectedCustomFilter);
      // After removal the form is clean and nothing is selected.
      SetDirty(false);
      SetSelectedCustomFilter(null, -1);
    }

    public void Undo()
    {
      // For a stored filter, the collection restores the item at its index and the item now at
      // that position is reselected; an unsaved filter (index -1) stays selected as it is, and
      // only the dirty flag is cleared.
      SetDirty(false);

      CustomFilter restored = this.selectedCustomFilter;
      if (this.selectedCustomFilterIndex > -1 && this.selectedCustomFilter != null)
      {
        ICustomFilterCollection<CustomFilter> customFilters = CustomFiltersHelper.GetCustomFilters();
        if (customFilters == null)
        {
          // When the collection is unavailable, the dirty flag is already cleared but the
          // selection is left unchanged.
          return;
        }

        customFilters.RestoreItem(this.selectedCustomFilterIndex, this.selectedCustomFilter);
        restored = ((IList<CustomFilter>)customFilters)[this.selectedCustomFilterIndex];
      }

      // The restored copy is selected at its index, so a later save replaces the stored filter.
      SetSelectedCustomFilter(restored, this.selectedCustomFilterIndex);
    }

    public void SetDirty(bool isDirty)
    {
      // Title and buttons are updated only when the flag actually changes.
      if (this.isDirty == isDirty)
      {
        return;
      }

      this.isDirty = isDirty;

      // Btn OK is disabled if document is dirty
      view.EnableDisableButtons();

      if (this.isDirty)
      {
        // The prefix check prevents a title such as "* * Filters".
        if (!view.FormText.StartsWith(dirtyTag, StringComparison.InvariantCultureIgnoreCase))
        {
          view.FormText = dirtyTag + view.FormText;
        }
      }
      else
      {
        if (view.FormText.StartsWith(dirtyTag, StringComparison.InvariantCultureIgnoreCase))
        {
          // Replace removes every "* " in the title, not only the leading one.
          view.FormText = view.FormText.Replace(dirtyTag, String.Empty);
        }
      }
    }

    public bool CanClose
    {
      get { return !this.isDirty; }
    }

    public bool AfterUserInteractionCanIBeClosed()
    {
      bool canBeClosed = true;
      // The prompt appears only when there are changes and the current edition allows saving
      // filters; otherwise the form may close.
      if (this.isDirty && editionMediator.CanSaveCustomFilters)
      {
        bool? userAnswer = view.ShowShowMessageBoxYesNoCancel(Strings.UnsavedChangesContinue, Strings.MessageTitleWarning);
        if (userAnswer == null)
        {
          // CANCEL
          canBeClosed = false;
        }
        else if (userAnswer == false)
        {
          // NO
          Undo();
          // No throws away the edits through Undo.
          canBeClosed = true;
        }
        else if (userAnswer == true)
        {
          // YES
          SaveFilter();
          // Yes saves; if the save stops early (blank name or editor refusal), the flag stays set
          // and closing is refused.
          canBeClosed = !this.isDirty;
        }
      }

      return canBeClosed;
    }

    public void CloseForm()
    {
      // The view is closed, disposed and set to null, so a late LoadUIOnDataReady returns early.
      TheApp.Instance.EditionChanged -= Instance_EditionChanged;
      ((ICloseView)view).CloseForm();
      ((ICloseView)view).DisposeForm();
      view = null;
      Dispose(true);
    }
    public void OnFormClosed()
    {
      TheApp.Instance.EditionChanged -= Instance_EditionChanged;
    }

    private class CustomFilterNameChooser
    {
      public string CalculateANewName(IEnumerable<CustomFilter> customFilters)
      {
        if (customFilters == null)
        {
          return null;
        }

        int progressive = 0;
        string candidate = null;
        bool found = true;

        do
        {
          // Counts up from 1 until a name is unused; with "Tag 1" and "Tag 3" present, "Tag 1" is
          // taken and "Tag 2" is returned. The comparison is case-sensitive.
          candidate = Strings.CustomFilterTag + " " + (++progressive);
          found = customFilters.Where(cf => String.Compare(cf.Name, candidate, StringComparison.InvariantCulture) == 0).Count() > 0;
        } while (found);

        return candidate;
      }
    }
  }
}
