/*
 * Runs a tab that lists the robots.txt records of one crawling session and shows the selected
 * record's text and details. SetStartingData stores the session. PrepareData chooses a bot
 * identifier, loads the session's robots.txt list and sorts it. LoadUIOnDataReady binds that list
 * to the view, and DataGrid_RowEnter fills the editor and detail boxes for a chosen row. The
 * session field is shared by all of these, and the view field is set to null by CloseForm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;
using BrameVel.BL.SearchStuff;
using BrameVel.BL;
using BrameVel.Spider;


namespace BrameVel.WinFormGui.Forms
{
    public class ViewRobotsTxtFormController : TabFormController, ICloseController
    {

        #region DATA MEMBERS
        private IViewRobotsTxtFormView view;
        private CrawlingSession crawlSession;
        /// <summary>
        /// Holds the sorted list passed to BindData; it stays null until PrepareData runs with a
        /// non-null session.
        /// </summary>
        private List<IRobotsTxt> bots;
        BotIdentifier botIdentifier;
        #endregion



        /// <summary>
        /// Sets itself as the view's Controller, so the view holds a reference back to this
        /// controller.
        /// </summary>
        public ViewRobotsTxtFormController(IViewRobotsTxtFormView view): base(view)
        {
            this.view = view;
            view.Controller = this;
        }

        /// <summary>
        /// Compares by reference, so an equal but separate CrawlingSession instance gives false.
        /// </summary>
        public bool ShouldIBeActivated(object parameter)
        {
            return ReferenceEquals(crawlSession, parameter);
        }



        public override void SetStartingData(object data)
        {
            // A data object of any other type throws InvalidCastException, and null leaves the
            // session null so PrepareData loads nothing.
            this.crawlSession = (CrawlingSession)data;
            base.SetStartingData(data);
        }


        #region BACKGROUND


        public override void SetSpecializedLocalText()
        {
            string tabTitle = GetSpecializedLocalText(crawlSession);
            this.view.TabTitle = tabTitle;
            base.SetSpecializedLocalText();
        }


        /// <summary>
        /// Formats the mask with the domain as argument 0 and the display name as argument 1; an
        /// empty or null session name becomes Strings.NoSessionName. A null session throws.
        /// </summary>
        public static string GetSpecializedLocalText(CrawlingSession crawlSession)
        {
            string sessionName = ViewSessionFormController.GetSessionNameForUI(crawlSession.SessionName);
            string localText = Strings.TitleViewRobotsTxtMask;
            string result = string.Format(System.Globalization.CultureInfo.CurrentCulture, localText, crawlSession.Domain, sessionName);
            return result;
        }


        protected override void PrepareData()
        {
            if (crawlSession != null)
            {
                // A stored user agent is parsed into the identifier; otherwise a default
                // identifier comes from the container.
                if (!string.IsNullOrEmpty(crawlSession.UserAgent))
                {
                    botIdentifier = CrawlingSessionParameters.BotIdentifierFromUserAgent(crawlSession.UserAgent);
                }
                else
                {
                    botIdentifier = IocContainer.CreateBotIdentifier();
                }
                // The lambda reads the botIdentifier field when it is invoked, so that field must
                // already be set by the branch above.
                List<IRobotsTxt> bots = RobotsTxtUtils.GetSessionRobotsTxtList(
                                                TheApp.Instance.TheDbBuilder,
                                                crawlSession,
                                                () => RobotsTxtUtils.GetRobotsTxt(botIdentifier)
                                                );
                // Sorts in place, in ascending UriLeftPart order, so the grid lists entries by
                // authority.
                bots.Sort((x, y) => x.UriLeftPart.CompareTo(y.UriLeftPart));
                this.bots = bots;
            }
            base.PrepareData();
        }


        protected override void LoadUIOnDataReady()
        {
            // Returns if the form was closed or disposed while the data was being prepared,
            // because CloseForm sets view to null.
            if (
                (view == null) ||
                (view.IsFormDisposed)
            )
            {
                return;
            }

            // Clears the editor before binding, so no text from an earlier selection stays
            // visible.
            view.TextEditorText = string.Empty;
            view.TextEditorSetHighlighting = "robots.txt";

            view.BindData(bots);

            base.LoadUIOnDataReady();
        }


        #endregion




        #region INTERFACE


        private void dataGrid_Sorted(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Joins the long date and long time of the current culture with one space.
        /// </summary>
        public string GetDateTimeString(DateTime dateTime)
        {
            return dateTime.ToLongDateString() + " " + dateTime.ToLongTimeString();
        }


        public void DataGrid_RowEnter(int rowIndex)
        {
            IRobotsTxt bot = view.GetItemAt(rowIndex);
            // A missing record or a null OriginalText puts an empty string in the editor.
            string txt = (bot == null || bot.OriginalText == null) ? string.Empty : bot.OriginalText;
            view.TextEditorText = txt;
            // For a missing record only the editor is cleared, and the authority, date and status
            // boxes keep their previous values.
            if (bot == null)
            {
                return;
            }
            view.TextBoxAuthorityText = bot.UriLeftPart;
            view.TextBoxFetchDateText = GetDateTimeString(bot.FetchDate);
            view.TextBoxStatusCodeText = StatusCodeGuiHelper.GetStatusCodeTextEx(bot.StatusCode);
        }
        #endregion


        #region INTERFACE ICloseController

        /// <summary>
        /// Closes and disposes the form, then drops the view, so a later LoadUIOnDataReady hits the
        /// null check and does nothing.
        /// </summary>
        public void CloseForm()
        {
            view.CloseForm();
            view.DisposeForm();
            this.view = null;

            Dispose(true);
        }

        public void OnFormClosed()
        {
        }

        #endregion


    }
}
