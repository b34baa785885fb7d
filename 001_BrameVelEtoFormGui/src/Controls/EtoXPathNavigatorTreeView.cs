/*
 * A tree grid view that shows an XPath document lazily and colors its text by node kind. Setting
 * Navigator, directly or through LoadXml or Open, rebuilds the top level. Each node's children are
 * loaded only when it first expands: OnExpanding calls ExpandNode, which calls LoadNodes. Every
 * node is built by CreateTreeNode, which also records it under its source line and position, so
 * HighlightNode can jump to it later. XPath lookups are evaluated against the selected node or the
 * root element. The match is then located by walking its ancestors from the top down through the
 * loaded tree items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.Helpers;

namespace BrameVel.EtoFormGui.Controls
{
    public class EtoXPathNavigatorTreeView : TreeGridView
    {
        //http://stackoverflow.com/questions/1732348/regex-match-open-tags-except-xhtml-self-contained-tags
        #region RegexAttribute
        private static Regex RegexComments = new Regex("(?<Delimiter><!--)\\s*(?<Comments>.*)\\s*(?<Delimiter>-->)",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);


        private static Regex RegexXml = new Regex(@"(?<Delimiter>\S*)?\s*(?<Delimiter></?|<\?)\s*(?<Name>\S+)\s*(?<Attribute>      (?<AttributeName>\S+)   (?<Delimiter>=)   (?<Text>"")(?<AttributeValue>.*?)(?<Text>"")\s*)*?   (?<Delimiter>/?>|\?>)",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        /// <summary>
        /// Each member's name has to spell a named group in the two patterns exactly, because
        /// DrawStrings looks the group up with ToString().
        /// </summary>
        enum RegexGroup
        {
            Delimiter,
            AttributeValue,
            Text,
            Name,
            AttributeName,
            Comments,
        };
        #endregion RegexAttribute

        #region Attribute
        /// <summary>
        /// Holds the value behind the Navigator property; only the setter should change it, so that
        /// the tree is rebuilt to match.
        /// </summary>
        protected XPathNavigator navigator;
        /// <summary>
        /// This collection is what Initialize binds as DataStore, and the root-level search helpers
        /// read from it.
        /// </summary>
        public TreeGridItemCollection Nodes;
        /// <summary>
        /// One font is used both to measure prefixes and to draw segments, which keeps the colored
        /// pieces lined up with each other.
        /// </summary>
        private Font Font;
        /// <summary>
        /// Maps a (line, position) pair from the source text to the node created there; Initialize
        /// clears it whenever the document is replaced.
        /// </summary>
        private Dictionary<Point, EtoXPathNavigatorTreeNode> lookUpDic = new Dictionary<Point, EtoXPathNavigatorTreeNode>();
        /// <summary>
        /// Widest row text measured so far; it only grows, so the column never narrows while rows
        /// are being painted.
        /// </summary>
        private int columnWidth;
        #endregion Attribute

        public EtoXPathNavigatorTreeView()
        {
            // Custom painting is used only where the platform can host a DrawableCell; otherwise
            // no column is added here.
            if(Platform.Supports<DrawableCell>() == true)
            {
                DrawableCell drawableCell = new DrawableCell();
                drawableCell.Paint += new EventHandler<DrawableCellPaintEventArgs>(XPathNavigatorTreeView_DrawNode);
                Columns.Add(new GridColumn() { DataCell = drawableCell });
            }

            this.ShowHeader = false;

            Font = new Font(SystemFont.Default);

            Nodes = new TreeGridItemCollection();
        }

        #region Draw
        /// <summary>
        /// Paints one row by drawing its colored segments, falling back to plain text when no
        /// pattern matched.
        /// </summary>
        private void XPathNavigatorTreeView_DrawNode(object sender, DrawableCellPaintEventArgs e)
        {
            var fullClipRectangle = new Rectangle(e.ClipRectangle);
            var node = (e.Item as EtoXPathNavigatorTreeNode);

            if (node == null || node.Values == null)
                return;
            var text = node.Values[0] as string;

            // Measuring on every paint lets the column widen to fit the longest row; the extra 22
            // pixels are added on top of that width.
            var size = e.Graphics.MeasureString2(Font, text, false).Width;
            if (size > columnWidth)
                columnWidth = (int)size;

            this.Columns[0].Width = columnWidth + 22;
            bool bDrew = false;
            // Text nodes are never colored, because their content could look like markup.
            if (node == null || node.Navigator.NodeType != XPathNodeType.Text)
            {
                bDrew = this.DrawStrings(text, fullClipRectangle, e.Graphics, node.Navigator.NodeType);
            }

            if (!bDrew)
            {
                using (var alignedTextBrush = new SolidBrush(SystemColors.ControlText))
                {
                    // The same vertical shift of -8 on Mac is used in the segment drawer, so both
                    // ways of drawing place text at the same height.
                    e.Graphics.DrawText2(Font, alignedTextBrush, 0, this.Platform.IsMac ? -8 : 0, text);
                }
            }

        }

        /// <summary>
        /// Picks the pattern and the per-group colors from the node type and reports whether any
        /// segment was drawn.
        /// </summary>
        private bool DrawStrings(string text, Rectangle bounds, Graphics graphics, XPathNodeType nodeType)
        {
            bool bDrew = false;
            Color drawColor;

            if (nodeType == XPathNodeType.Comment)
            {
                drawColor = Color.FromArgb(0, 0, 255, 255);
                bDrew |= this.DrawStrings(text, bounds, graphics, drawColor, EtoXPathNavigatorTreeView.RegexComments, RegexGroup.Delimiter);

                drawColor = Color.FromArgb(0, 128, 0, 255);
                bDrew |= this.DrawStrings(text, bounds, graphics, drawColor, EtoXPathNavigatorTreeView.RegexComments, RegexGroup.Comments);
            }
            else
            {
                drawColor = Color.FromArgb(0, 0, 255, 255);
                bDrew = this.DrawStrings(text, bounds, graphics, drawColor, EtoXPathNavigatorTreeView.RegexXml, RegexGroup.Delimiter);
                bDrew |= DrawStrings(text, bounds, graphics, drawColor, EtoXPathNavigatorTreeView.RegexXml, RegexGroup.AttributeValue);

                drawColor = SystemColors.ControlText;
                // In the XML pattern the Text group captures the quote characters around attribute
                // values, so these are drawn in the normal text color.
                bDrew |= DrawStrings(text, bounds, graphics, drawColor, EtoXPathNavigatorTreeView.RegexXml, RegexGroup.Text);

                drawColor = Color.FromArgb(163, 21, 21, 255);
                bDrew |= DrawStrings(text, bounds, graphics, drawColor, EtoXPathNavigatorTreeView.RegexXml, RegexGroup.Name);

                drawColor = Color.FromArgb(255, 0, 0, 255);
                bDrew |= DrawStrings(text, bounds, graphics, drawColor, EtoXPathNavigatorTreeView.RegexXml, RegexGroup.AttributeName);
            }

            return bDrew;
        }

        /// <summary>
        /// Draws every capture of a single group in one color, each at the x position it would have
        /// in the full string.
        /// </summary>
        private bool DrawStrings(string text, Rectangle bounds, Graphics graphics, Color color, Regex regex, RegexGroup regexGroup)
        {
            if (regex.IsMatch(text) == false)
                return false;

            var groupName = regexGroup.ToString();

            var matches = regex.Matches(text);
            if (matches.Count == 0)
                return false;
            bool bDrew = false;

            using (var brush = new SolidBrush(color))
            {
                foreach (Match match in matches)
                {
                    // A group can capture many times within one match, for example one
                    // AttributeName capture per attribute, so every capture is drawn.
                    foreach (Capture item in match.Groups[groupName].Captures)
                    {
                        if (item.Length == 0)
                            continue;

                        float offsetX = 0;

                        // The offset is the measured width of everything before the capture. For a
                        // capture at index 5, the first five characters are measured and that
                        // width becomes the x coordinate.
                        if (item.Index > 0)
                        {
                            var size = graphics.MeasureString2(Font, text.Substring(0, item.Index), false);
                            offsetX = size.Width;
                        }

                        graphics.DrawText2(Font, brush, offsetX, this.Platform.IsMac ? -8 : 0, item.Value);
                        bDrew = true;
                    }
                }
            }

            return bDrew;
        }
        #endregion Draw

        /// <summary>
        /// Assigning this property throws away the current tree and rebuilds it through Initialize.
        /// </summary>
        public XPathNavigator Navigator
        {
            get
            {
                return this.navigator;
            }
            set
            {
                this.navigator = value;
                this.Initialize();
            }
        }

        /// <summary>
        /// Rebuilds the top level of the tree. For a document root, its element children become the
        /// roots. Any other node type is shown as a single root node, and that node is expanded
        /// only after ResumeLayout.
        /// </summary>
        protected virtual void Initialize()
        {
            EtoXPathNavigatorTreeNode rootNode = null;

            this.SuspendLayout();

            try
            {
                this.Nodes.Clear();
                this.lookUpDic.Clear();

                if (this.navigator != null)
                {
                    if (this.navigator.NodeType == XPathNodeType.Root)
                    {
                        this.LoadNodes(this.navigator.SelectChildren(XPathNodeType.Element), this.Nodes);

                        this.DataStore = Nodes;
                    }
                    else
                    {
                        rootNode = this.CreateTreeNode(this.navigator);
                        this.Nodes.Add(rootNode);

                        this.DataStore = Nodes;
                    }
                }
                else if (this.Platform.IsMac)
                {
                    // When there is no navigator, Mac clears the binding, while other platforms
                    // just reload the now-empty collection.
                    this.DataStore = null;
                }
                else
                {
                    this.ReloadData();
                }
            }
            finally
            {
                this.ResumeLayout();

                if (rootNode != null)
                    rootNode.Expanded = true;
            }
        }

        /// <summary>
        /// Loads a node's children once; HasExpanded stops later expansions from clearing and
        /// reloading them.
        /// </summary>
        protected virtual void ExpandNode(EtoXPathNavigatorTreeNode treeNode)
        {
            if (treeNode == null)
                return;

            if (treeNode.HasExpanded == true)
                return;

            treeNode.Expanded = true;
            treeNode.HasExpanded = true;

            this.SuspendLayout();

            try
            {
                // SelectChildren(All) returns child nodes of every kind, such as text and
                // comments; attributes are not child nodes in XPath, so they are not included.
                this.LoadNodes(treeNode.Navigator.SelectChildren(XPathNodeType.All), treeNode.Children);
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Replaces the contents of the collection with one tree node per item from the iterator.
        /// Text nodes that are empty or only whitespace are skipped.
        /// </summary>
        public virtual void LoadNodes(XPathNodeIterator iterator, TreeGridItemCollection treeNodeCollection)
        {
            if (iterator == null)
            {
                throw new ArgumentNullException("navigator");
            }

            if (treeNodeCollection == null)
            {
                throw new ArgumentNullException("parentNodeCollection");
            }

            treeNodeCollection.Clear();

            EtoXPathNavigatorTreeNode child;

            foreach (XPathNavigator childNavigator in iterator)
            {
                // The iterator moves the same navigator along, so each tree node gets its own
                // clone fixed at its position.
                var clone = childNavigator.Clone();

                if (clone.NodeType == XPathNodeType.Text)
                {
                    var value = clone.Value;
                    if (value == Environment.NewLine || string.IsNullOrEmpty(value) || value.Trim().Length == 0)
                    {
                        continue;
                    }
                }


                child = this.CreateTreeNode(clone);

                treeNodeCollection.Add(child);
            }

        }

        /// <summary>
        /// Creates the node and indexes it by line and position. A value of -1 means no line
        /// information was available. A later node with the same position replaces the earlier
        /// entry.
        /// </summary>
        private EtoXPathNavigatorTreeNode CreateTreeNode(XPathNavigator navigator)
        {
            var treeNode = new EtoXPathNavigatorTreeNode(navigator);

            var point = new Point(treeNode.LineNumber, treeNode.LinePosition);
            if (point.X != -1 && point.Y != -1)
                lookUpDic[point] = treeNode;

            return treeNode;
        }

        /// <summary>
        /// Selects and scrolls to the node that was created at exactly this source line and column.
        /// Nothing happens if no node is indexed there, for example because it was never loaded.
        /// </summary>
        public void HighlightNode(int line, int column)
        {
            if (line == -1 || column == -1)
                return;
            var point = new Point(line, column);

            EtoXPathNavigatorTreeNode treeNode;
            if (lookUpDic.TryGetValue(point, out treeNode))
            {
                this.SuspendLayout();

                this.SelectedItem = treeNode;

                // The row index is read back from the selection that was just set, and then used
                // to select and scroll to that row.
                var index = this.SelectedRows.ElementAt(0);
                this.SelectRow(index);
                this.ScrollToRow(index);
                this.ResumeLayout();

            }
        }

        public void LoadXml(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                // The whole text is parsed here; a parse error throws before Navigator changes, so
                // the current tree stays as it was.
                XPathDocument xpathDocument = new XPathDocument(stringReader);
                Navigator = xpathDocument.CreateNavigator();
            }
        }

        public void Open(string filename)
        {
            XPathDocument xpathDocument = new XPathDocument(filename);
            Navigator = xpathDocument.CreateNavigator();
        }

        #region SelectXmlTreeNode

        /// <summary>
        /// Selects the tree item for a navigator, or returns false when not even its outermost
        /// ancestor is found among the root items.
        /// </summary>
        private bool SelectXmlTreeNode(XPathNavigator navigator)
        {
            if (navigator == null)
            {
                throw new ArgumentNullException("navigator");
            }

            Stack<XPathNavigator> ancestors = this.GetAncestors(navigator);

            TreeGridItem treeNode = this.GetXmlTreeNode(ancestors);
            if (treeNode == null)
            {
                return false;
            }

            this.SelectedItem = treeNode;

            return true;
        }

        /// <summary>
        /// Pops ancestors from the outermost down and looks for each one among the children of the
        /// last match. The result is the deepest item that matched. For example, if only a is
        /// loaded when looking for a/b/c, the result is a.
        /// </summary>
        private TreeGridItem GetXmlTreeNode(Stack<XPathNavigator> ancestors)
        {
            EtoXPathNavigatorTreeNode xmlTreeNode;

            XPathNavigator navigator = null;
            TreeGridItemCollection parent = this.Nodes;
            TreeGridItem treeNode = null;


            while (ancestors.Count > 0 && (navigator = ancestors.Pop()) != null)
            {
                foreach (TreeGridItem child in parent)
                {
                    xmlTreeNode = child as EtoXPathNavigatorTreeNode;

                    if (xmlTreeNode != null && xmlTreeNode.Navigator.IsSamePosition(navigator))
                    {
                        // Each matched level is marked expanded so that the selected item can be
                        // seen.
                        if (child.Expanded == false)
                        {
                            child.Expanded = true;
                        }

                        treeNode = child;
                        parent = child.Children;
                        break;
                    }
                }
            }

            return treeNode;
        }

        /// <summary>
        /// Pushes the node first and then each parent in turn, stopping before the document root.
        /// The outermost element therefore ends up on top of the stack.
        /// </summary>
        private Stack<XPathNavigator> GetAncestors(XPathNavigator navigator)
        {
            if (navigator == null)
            {
                throw new ArgumentNullException("navigator");
            }

            Stack<XPathNavigator> ancestors = new Stack<XPathNavigator>();

            while (navigator != null)
            {
                ancestors.Push(navigator);
                navigator = navigator.Clone();

                if (navigator.MoveToParent() == false || navigator.NodeType == XPathNodeType.Root)
                    break;
            }

            return ancestors;
        }

        #endregion SelectXmlTreeNode

        /// <summary>
        /// Evaluates the expression relative to the selected node, or the root element when nothing
        /// is selected. The result can be a number, string, boolean or node iterator, and it is
        /// null when the tree is empty.
        /// </summary>
        public object SelectXmlNodes(string xpath)
        {
            var treeNode = (this.SelectedItem as EtoXPathNavigatorTreeNode);

            if (treeNode == null)
            {
                // use root node, if the content is in Element, try to find the Element node
                if (this.Nodes.Count > 0)
                    treeNode = GetRootXmlTreeNode();
            }

            if (treeNode == null)
                return null;

            return treeNode.Navigator.Evaluate(xpath);
        }

        /// <summary>
        /// Returns the first top-level element node, or else the first top-level item.
        /// </summary>
        private EtoXPathNavigatorTreeNode GetRootXmlTreeNode()
        {
            foreach (TreeGridItem item in Nodes)
            {
                var node = item as EtoXPathNavigatorTreeNode;
                if(node == null)
                    continue;
                
                if(node.Navigator != null && node.Navigator.NodeType == XPathNodeType.Element)
                    return node;
            }

            return Nodes[0] as EtoXPathNavigatorTreeNode;
        }


        public bool FindByXpath(string xpath)
        {
            object result = this.SelectXmlNodes(xpath);

            if (result == null)
            {
                return false;
            }

            // Only node-set results can be selected; numbers, strings and booleans make the method
            // return false.
            XPathNodeIterator iterator = (result as XPathNodeIterator);

            if (iterator != null)
            {
                if (iterator == null || iterator.Count < 1 ||
                    iterator.MoveNext() == false)
                {
                    return false;
                }

                // Only the first node the iterator yields is selected.
                return this.SelectXmlTreeNode(iterator.Current);
            }

            return false;
        }

        /// <summary>
        /// Builds a slash-separated path from the element names only, so a text node inside b
        /// inside a gives "/a/b". No sibling positions are added, so same-named siblings get the
        /// same path.
        /// </summary>
        public string GetXmlNodeFullPath(XPathNavigator navigator)
        {
            var builderPath = new StringBuilder();

            navigator = navigator.Clone();

            while (navigator != null)
            {
                if (navigator.NodeType == XPathNodeType.Element)
                {
                    builderPath.Insert(0, navigator.Name);
                    builderPath.Insert(0, "/");
                }

                if (navigator.MoveToParent() == false)
                {
                    break;
                }
            }

            return builderPath.ToString();
        }

        #region Event

        /// <summary>
        /// Children are loaded before the base class raises the event, so handlers already see the
        /// filled collection.
        /// </summary>
        protected override void OnExpanding(TreeGridViewItemCancelEventArgs e)
        {
            var treeNode = (e.Item as EtoXPathNavigatorTreeNode);

            this.ExpandNode(treeNode);
            base.OnExpanding(e);
        }
        #endregion Event

        /// <summary>
        /// Loads and expands every node in the document, then reloads so the view picks up all the
        /// new items.
        /// </summary>
        public void ExpandAll()
        {
            if (Nodes.Count > 0)
            {
                foreach (EtoXPathNavigatorTreeNode item in this.Nodes)
                {
                    ExpandNodeRecursive(item);
                }

                this.ReloadData();
            }
        }

        /// <summary>
        /// Depth-first walk. Calling ExpandNode first fills the node's Children, which the
        /// recursion then walks in turn.
        /// </summary>
        private void ExpandNodeRecursive(EtoXPathNavigatorTreeNode node)
        {
            ExpandNode(node);

            if (node.Children != null)
            {
                foreach (EtoXPathNavigatorTreeNode child in node.Children)
                {
                    ExpandNodeRecursive(child);
                }
            }
        }
    }
}
