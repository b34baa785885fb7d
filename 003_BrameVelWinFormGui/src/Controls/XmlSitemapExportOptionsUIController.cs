namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Keeps the XML sitemap options panel consistent: the priority levels can be set only when
    /// priorities are added, and the pages are ordered either as crawled or alphabetically.
    /// </summary>
    public class XmlSitemapExportOptionsUIController
    {
        private readonly IXmlSitemapExportOptionsUIView view;

        public XmlSitemapExportOptionsUIController(IXmlSitemapExportOptionsUIView view)
        {
            this.view = view;
            view.Controller = this;
        }

        public void FormLoad()
        {
            view.SetGrpLevelEnabled(view.GetAddPriorityValue());
        }

        public void ChkAddPriority_CheckedChanged()
        {
            view.SetGrpLevelEnabled(view.GetAddPriorityValue());
        }

        /// <summary>
        /// Skipping the pages that name another canonical address changes nothing else on the
        /// panel; the choice is read with the other options.
        /// </summary>
        public void ChkSkipNonCanonical_CheckedChanged()
        {
        }

        public void RbOrderByCrawlProg_CheckedChanged()
        {
            if (view.OrderByCrawlProg_Checked)
            {
                view.OrderByAlphabet_Checked = false;
            }
        }

        public void RbOrderByAlphabet_CheckedChanged()
        {
            if (view.OrderByAlphabet_Checked)
            {
                view.OrderByCrawlProg_Checked = false;
            }
        }
    }
}
