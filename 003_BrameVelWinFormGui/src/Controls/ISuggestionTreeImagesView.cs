/*
 * Image suggestion tree view driven by its controller. It builds a model, shows the groups and
 * images found, and tracks load progress. It draws a pie chart from a distribution breakdown of
 * images keyed by string. The context menu works from mouse coordinates: it hit-tests an image
 * node and shows only the listed menu items.
 */
using BrameVel.BL.Breakdown;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Controls {
    public interface ISuggestionTreeImagesView {
        SuggestionTreeImagesController ItsController { get; }

        void SuggestionTree_DataIsReady();
        void DoCreateHandle();
        void SetTxtGroupsText(string text);
        void SetTxtImagesFoundText(string text);
        bool IsDesignMode { get; }
        void SetWaitCursor();
        void BuildModel();
        void SetProgressBarToMaxValue();
        void CreateNewModel();
        void StopBuilder();
        void SetLoadProgressPosition();
        void ElapsedOneLastTime();
        void CopyToClipboard(string text);

        CrawledPage GetSelectedPage(bool alsoInList);

        ImgDescriptor GetSelectedImage();

        void StopPartialProgressIfAny();

        /// <summary>
        /// GraphPieChart takes no input, so the breakdown has to be set here before the chart is
        /// drawn.
        /// </summary>
        void SetDistributionBreakdown(DistributionBreakdown<string, ImgDescriptor> breakDown);
        void GraphPieChart();

        /// <summary>
        /// Hit-tests at the mouse position, selects the node found, and returns its image.
        /// </summary>
        ImgDescriptor GetAndSelectImageNodeAt(float mouseX, float mouseY);

        void SetMenuItemsVisibility(System.Collections.Generic.List<SuggestionTreeImagesController.ContextMenuItem> menuItemList);

        void ShowContextMenu(float mouseX, float mouseY);
    }
}
