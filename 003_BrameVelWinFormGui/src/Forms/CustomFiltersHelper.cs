using System;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Forms
{
  /// <summary>
  /// Wraps the application's custom filter list so a project file it cannot read gives null instead
  /// of an exception.
  /// </summary>
  public static class CustomFiltersHelper
  {
    public static ICustomFilterCollection<CustomFilter> GetCustomFilters()
    {
      try
      {
        // It can throw NotSupportedProjectFilePathException because CustomFilters
        // are bound to ProjectModel  AND ARE NOT READ until actually this exception occur.
        // As this function GetCustomFilters is a quick wrap for TheApp.Instance.CustomFilters
        // and this exception should be treated somewhere, the best place is right here.
        return TheApp.Instance.CustomFilters;
      }
      catch (Exception ex)
      {
        // Traverse Ex tree looking for NotSupportedProjectFilePathException
        for (Exception exToBeChecked = ex; exToBeChecked != null; exToBeChecked = exToBeChecked.InnerException)
        {
          if (exToBeChecked is NotSupportedProjectFilePathException)
          {
            // Show Exception Details
            TheApp.Instance.CommonUIHelper.ShowExceptionBox(TheApp.Instance.CommonUIHelper.MainForm, exToBeChecked);
            // Null tells callers loading failed; the user has already seen the exception box.
            return null;
          }
        }

        // Unknown exception type: re-throw!
        throw;
      }
    }
  }
}
