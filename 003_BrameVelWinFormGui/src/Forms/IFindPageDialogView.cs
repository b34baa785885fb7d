/*
 * Defines a find-page dialog. The controller reads the search criteria, flags errors on the
 * find-what and options fields, and drives split progress while the controls are disabled. It
 * finishes with the filtered page list or the exception raised.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL.SearchStuff;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.WinFormGui.Forms
{
	public interface IFindPageDialogView
	{
		FindPageDialogController Controller { get; }
		SearchPageCriteria GetSearchPageCriteria();
		void SetErrorFindWhat(string error);
		void SetErrorFindOptions(string error);
		ISplitProgressView GetSplitProgress();
		void ProgressBarShow();
		void SetControlsEnabled(bool enabled);
		void FinalizeGetFilteredListException(List<CrawledPage> filteredList, Exception occurredExc);
		bool DidUserCancel { get; }
	}
}
