using System.Xml.XPath;
using Eto.Forms;
using HtmlAgilityPack;
using BrameVel.Spider;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    /// <summary>
    /// A node of the DOM tree: its text as markup (the start tag with its attributes, a comment or
    /// a text), where it stands in the source and, for HTML, its XPath and HTML. Children are
    /// loaded by the tree when the node is first opened.
    /// </summary>
    public class EtoXPathNavigatorTreeNode : TreeGridItem, ISourceCoordItem, IDomNode
    {
        public EtoXPathNavigatorTreeNode(XPathNavigator navigator)
        {
            Navigator = navigator;
            Values = new object[] { GetText(navigator) };
        }

        public XPathNavigator Navigator { get; private set; }

        /// <summary>
        /// A node with children shows as expandable before they are loaded.
        /// </summary>
        public override bool Expandable
        {
            get { return Navigator.HasChildren; }
        }

        /// <summary>
        /// True once the node's children have been loaded.
        /// </summary>
        public bool HasExpanded { get; set; }

        private HtmlNode HtmlNode
        {
            get { return (Navigator as HtmlNodeNavigator)?.CurrentNode; }
        }

        public bool CanGetXPath
        {
            get { return HtmlNode != null; }
        }

        public int LineNumber
        {
            get { return HtmlNode != null ? HtmlNode.Line : -1; }
        }

        public int LinePosition
        {
            get { return HtmlNode != null ? HtmlNode.LinePosition : -1; }
        }

        public string TagName
        {
            get { return Navigator.Name; }
        }

        public string GetXPath()
        {
            return HtmlNode != null ? HtmlNode.XPath : null;
        }

        public string GetOuterHtml()
        {
            return HtmlNode != null ? HtmlNode.OuterHtml : Navigator.OuterXml;
        }

        public string GetInnerHtml()
        {
            return HtmlNode != null ? HtmlNode.InnerHtml : Navigator.InnerXml;
        }

        private static string GetText(XPathNavigator navigator)
        {
            switch (navigator.NodeType)
            {
                case XPathNodeType.Element:
                    var attributes = navigator.Clone();
                    string text = "<" + navigator.Name;
                    if (attributes.MoveToFirstAttribute())
                    {
                        do
                        {
                            text += " " + attributes.Name + "=\"" + attributes.Value + "\"";
                        }
                        while (attributes.MoveToNextAttribute());
                    }

                    return text + ">";
                case XPathNodeType.Comment:
                    return "<!--" + navigator.Value + "-->";
                default:
                    return navigator.Value.Trim();
            }
        }
    }
}
