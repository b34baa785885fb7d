/*
 * Compute turns each page that PageContentsBuffer reports as HTML into an HtmlAgilityPack document
 * and runs each expression on it through Extract. Extract evaluates the expression as XPath; the
 * result becomes the text of one row member, and the first element it matches gives the snippet
 * location. The aborted flag is read before each page, and PercentageChanged fires after each
 * page, HTML or not, with the number of pages done and the total.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.XPath;
using BrameVel.Spider.DB.Entities;
using HtmlAgilityPack;

namespace BrameVel.BL.DataExtraction
{
    /// <summary>
    /// Runs the options' expressions over each HTML page of a session: one row per page, one
    /// column per expression holding what it extracted (several matches one per line).
    /// </summary>
    public class DataExtractor
    {
        /// <summary>
        /// Volatile, so a write made by a thread that stops the run is seen by the loop in Compute.
        /// </summary>
        private volatile bool aborted;

        public DataExtractionOptions Options { get; set; }

        public Collection<DataGridViewSnippetsRow> Result { get; private set; }

        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        public void StopProcessing()
        {
            aborted = true;
        }

        public void Abort()
        {
            aborted = true;
        }

        /// <summary>
        /// Fills Result; a stop leaves there the rows done so far.
        /// </summary>
        public void Compute(ICollection<CrawledPage> pages)
        {
            // The expressions are cast once, before any page is read; an item that is not an
            // Expression throws here.
            var expressions = Options.WorkingExpressions.Cast<Expression>().ToList();
            // A new collection is made on each call, so rows from an earlier run are not kept.
            Result = new Collection<DataGridViewSnippetsRow>();
            int done = 0;
            foreach (CrawledPage page in pages)
            {
                if (aborted)
                {
                    break;
                }
                // Pages that are not HTML, or that have no HTML, give no row but still count
                // toward progress.
                string html = PageContentsBuffer.IsHtml(page) ? PageContentsBuffer.GetHtml(page) : null;
                if (html != null)
                {
                    var doc = new HtmlDocument();
                    doc.LoadHtml(html);
                    var row = new DataGridViewSnippetsRow(page);
                    foreach (Expression expression in expressions)
                    {
                        SnippetDescriptor snippet;
                        List<string> values = Extract(expression, doc, out snippet);
                        row.SetValue(expression.Name, string.Join(Environment.NewLine, values), snippet);
                    }
                    Result.Add(row);
                }
                // With 4 pages the handler sees 1/4, 2/4, 3/4 and 4/4; after a stop, no more
                // events fire.
                PercentageChanged?.Invoke(this, new ProgressionEventArgs(++done, pages.Count));
            }
        }

        /// <summary>
        /// What one expression takes from a page (only the first match when FirstOnly), and where
        /// its first match stands.
        /// </summary>
        public static List<string> Extract(Expression expression, HtmlDocument doc, out SnippetDescriptor snippet)
        {
            var values = new List<string>();
            bool firstOnly = expression.FirstOnly == true;
            snippet = null;
            // A node-set expression yields an iterator, and any other expression yields a scalar.
            // For example, count(//a) giving 12 becomes the single value "12", formatted in the
            // invariant culture, with no snippet.
            object result = doc.CreateNavigator().Evaluate(expression.Value);
            var nodes = result as XPathNodeIterator;
            if (nodes == null)
            {
                values.Add(Convert.ToString(result, CultureInfo.InvariantCulture));
                return values;
            }
            while (nodes.MoveNext())
            {
                HtmlNode node = (nodes.Current as HtmlNodeNavigator)?.CurrentNode;
                // Attribute matches, and matches that carry no HtmlNode, give their XPath string
                // value whatever the Action is.
                if (node == null || nodes.Current.NodeType == XPathNodeType.Attribute)
                {
                    values.Add(nodes.Current.Value);
                }
                else if (expression.Action == ExpressionAction.InnerHtml)
                {
                    values.Add(node.InnerHtml);
                }
                else if (expression.Action == ExpressionAction.OuterHtml)
                {
                    values.Add(node.OuterHtml);
                }
                else
                {
                    // The default action gives the inner text with entities decoded and trimmed,
                    // so " &amp; x " yields "& x".
                    values.Add(HtmlEntity.DeEntitize(node.InnerText).Trim());
                }
                // Only the first match that has a node sets the snippet.
                if (snippet == null && node != null)
                {
                    snippet = new SnippetDescriptor { LineNumber = node.Line, LinePosition = node.LinePosition, TagName = node.Name };
                }
                // With FirstOnly, the loop stops after the first value, so the column holds a
                // single line.
                if (firstOnly)
                {
                    break;
                }
            }
            return values;
        }
    }
}
