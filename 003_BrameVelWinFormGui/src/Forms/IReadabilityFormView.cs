/*
 * Readability tab form contract, added to the shared tab, controller and close contracts. It
 * exposes an XPath, a path filter with its syntax choice, skip options with word and sentence
 * thresholds, a language list, and a grid bound to ReadabilityItem rows with an ExportContext.
 * Error feedback goes through XPathErrorProvider, ShowMessageBox and PathFilterFocus.
 */
using System.Collections.Generic;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using BrameVel.WinFormGui.Forms.Readability;

namespace BrameVel.WinFormGui.Forms
{
    public interface IReadabilityFormView : ITabFormView, IView, GuiInterfaces.ICloseView
    {
        IDataGridViewExView GetDataGridViewExView();

        bool Aborted { get; }

        string XPathText { get; }
        string PathFilterText { get; }

        void ShowMessageBox(string pathFilterErrorMessage);

        void EnableDisableComputeButton(bool enabled);

        ReadabilityItem GetSelectedItem();
        /// <summary>
        /// Takes a grid column index and returns the crawled-page histogram buckets behind that
        /// column.
        /// </summary>
        HistoBucketCollection<CrawledPage> GetSelectedColumnHistoBucket(int colIdx);

        /// <summary>
        /// Write-only: the grid's preferred-site setting is pushed in but is never read back
        /// through this interface.
        /// </summary>
        string GridGwtPreferredSiteProperty
        {
            set;
        }

        void SortableBind(List<ReadabilityItem> overallView, ExportContext context);

        string LabelMessage { set; }

        void XPathErrorProvider(string text);

        PathFilterSyntaxType GetSelectedValue();
        
        bool PanelMiddleVisible { get; }

        void SwitchOptionsVisibility();
        void PathFilterFocus();

        bool SkipNonCanonicalChecked { get; }

        bool SkipNoIndexChecked { get; }

        bool SkipEmptyElementsChecked { get; }

        bool SkipLessWordsThanChecked { get; }

        bool SkipLessSentencesThanChecked { get; }

        int SkipLessWordsThan { get; }

        int SkipLessSentencesThan { get; }

        string GetSelectedTextLanguage();

        void CopyToClipboard(string text);
        string LinkOptionsText { set; }

        /// <summary>
        /// The caller walks languages by index from 0 to LanguageCount - 1 with GetLanguageItem,
        /// and picks one by writing SelectLanguageIndex.
        /// </summary>
        int LanguageCount { get; }

        LanguageItem GetLanguageItem(int idx);

        int SelectLanguageIndex { set; }
    }
}
