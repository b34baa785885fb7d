/*
 * Validation panel view: binds and adds validation descriptors, reports which of the error,
 * warning and info filter buttons are checked, and fills a strip with counts.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Controls {
    public interface IValidationPanelView {
        ValidationPanelController Controller { get;}
        ValidationDescriptor GetCurrentRowItem();
        bool IsSomethingDisposed();
        bool IsBtnErrorsStateChecked();
        bool IsBtnWarningsStateChecked();
        bool IsBtnInfosStateChecked();

        /// <summary>
        /// The counts arrive as separate ints: the total, issues, errors, warnings, infos and
        /// locations, followed by the page type text.
        /// </summary>
        void PopulateStrip(int cnt, int cntIssues, int locCntErrors, int locCntWarnings, int locCntInfo, int locCntLocs, string pageTypeText);
        void SafeRowAdd(ValidationDescriptor valDescr);
        void SortableBind(IEnumerable<ValidationDescriptor> list);
        Boolean IsEnabled {get;}

        void EnableIt(Boolean enable);
        void ResetUIState();

        void SetPageSize(string pageSizeTxt);

        void ShowHideSitemapControls(Boolean show);
    }
}
