/*
 * Contract for the performance-suggestions form. It has fifteen grid getters and fifteen
 * PerfSuggEnum values besides Unknown; every getter except GetSuggGridMetaCharset returns a
 * SuggestionGridController, and that one returns a SuggestionGridPController. It also provides a
 * tab wrapper per enum value, a summary item builder, a summary binder that takes an
 * ExportContext, and InvokeAsync for work to run on the form.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Tools;

namespace BrameVel.WinFormGui.Forms
{
    public interface IPerfSuggestionsFormView
    {
        bool Aborted { get; }
        /// <summary>
        /// PerfSuggEnum aliases share values with their base names, so either name reaches the same
        /// tab.
        /// </summary>
        ITabPageAdapter GetTabWrapper(PerfSuggEnum suggEnum);

        SuggestionGridController GetSuggGridPageSize();
        SuggestionGridController GetSuggGridFetchTime();
        SuggestionGridController GetSuggGridTTFB();
        SuggestionGridPController GetSuggGridMetaCharset();
        SuggestionGridController GetSuggGridViewStateSize();
        SuggestionGridController GetSuggGridPageImages();
        SuggestionGridController GetSuggGridNestedTables();
        SuggestionGridController GetSuggGridDomDepth();
        SuggestionGridController GetSuggGridDomElements();
        SuggestionGridController GetSuggGridScriptsMoreThan();
        SuggestionGridController GetSuggGridBlockingScripts();
        SuggestionGridController GetSuggGridDuplicateScripts();
        SuggestionGridController GetSuggGridStylesMoreThan();
        SuggestionGridController GetSuggGridBlockingStyles();
        SuggestionGridController GetSuggGridDuplicateStyles();
        ISuggestionSummaryItemBuilder GetSummaryItemBuilder();

        void BindSummary(ExportContext context, List<ISuggestionSummaryItem> iSummaryList);
        void InvokeAsync(Action action);
    }
}
