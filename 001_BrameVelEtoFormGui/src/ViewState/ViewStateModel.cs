using System;
using System.Collections;
using System.Collections.Specialized;
using Eto.Forms;
using System.Web.UI;

namespace BrameVel.EtoFormGui.ViewState
{
    /// <summary>
    /// Deserializes a LosFormatter (ASP.NET ViewState) string into rows of ViewStateItem for a tree
    /// grid.
    /// </summary>
    public class ViewStateModel
    {
        private string viewStateAsString;
        private TreeGridItemCollection model;
        public ViewStateModel(string viewStateAsString)
        {
            this.viewStateAsString = viewStateAsString;
            // One collection for the object's lifetime. Each successful parse appends its root row
            // to it, so parsing twice gives two root rows.
            model = new TreeGridItemCollection();
        }

        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Returns the Viewstate graph as an object tree that can be used to
        /// visualize the viewstate.
        /// </summary>
        /// <returns>Hierarchical Viewstate Structure</returns>
        public virtual TreeGridItemCollection ParseViewStateGraph()
        {
            // On any deserialization failure, ErrorMessage is set and the collection is returned
            // with nothing added.
            var formatter = new LosFormatter();

            object node;
            try
            {
                node = formatter.Deserialize(this.viewStateAsString);
            }
            catch (ArgumentException ex)
            {
                ErrorMessage = ex.Message;
                return model;
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException from deserialization is reported with this hint instead
                // of the exception's own message.
                ErrorMessage = "Could not deserialize the ViewState. Was it serialized with .NET?";
                return model;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return model;
            }

            // Root call at depth 0 with no parent, so the root row goes into the top-level
            // collection.
            ParseViewStateGraph(node, 0, string.Empty, null);

            return model;
        }

        private void AddNode(ViewStateItem treeNode, TreeGridItem parentTreeNode = null)
        {
            if (parentTreeNode == null)
            {
                model.Add(treeNode);
                return;
            }
            parentTreeNode.Children.Add(treeNode);
            // Expanding the parent makes every populated branch show up open.
            parentTreeNode.Expanded = true;
        }

        /// <summary>
        /// Recursive parsing routine that parses the ViewState structure
        /// into a tree structure. ViewState is saved as a tree of Pairs and
        /// Triplets plus the leaf values. 
        /// </summary>
        /// <param name="node">
        /// The current object node
        /// </param>
        /// <param name="depth">Recursion depth</param>
        /// <param name="label">
        /// Treenode label that is passed in from the parent node to make for
        /// a more descriptive node name.
        /// </param>
        /// <param name="parentTreeNode">Parent tree item, or null for a root item</param>
        /// <param name="subIdx">Index of the node within its parent collection</param>
        protected virtual void ParseViewStateGraph(object node,
                                                   int depth, string label, TreeGridItem parentTreeNode, int subIdx = -1)
        {
            var treeNode = new ViewStateItem();
            // Three columns: 0 is the label, 1 is the type name, 2 is the value. They are filled
            // through the ViewStateItem setters, which index this array, so it must exist first.
            treeNode.Values = new object[3];
            treeNode.Text = label;
            treeNode.Label = label;
            treeNode.Depth = depth;
            treeNode.SubIndex = subIdx;
            // The row is added before any recursion, so parents always come before their children
            // and siblings keep their source order.
            AddNode(treeNode, parentTreeNode);

            Type nodeType = null;
            if (node != null)
            {
                nodeType = node.GetType();
                // For a non-null node, the label passed in from the parent is replaced by the
                // short type name, e.g. "Pair". Branches below may overwrite it again.
                treeNode.Label = GetTypeName(nodeType);
            }
            treeNode.Type = nodeType;
            // *** Handle structural or leaf element of ViewState


            // *** Null Object
            if (node == null)
            {
                treeNode.Text = "Null";
                treeNode.Label = "Null";
                treeNode.Value = null;
            }
            else if (node is Triplet)
            {
                treeNode.Text = "Triplet";
                treeNode.Label = "Triplet";
                ParseViewStateGraph(((Triplet)node).First, depth + 1, "First: ", treeNode);
                ParseViewStateGraph(((Triplet)node).Second, depth + 1, "Second: ", treeNode);
                ParseViewStateGraph(((Triplet)node).Third, depth + 1, "Third: ", treeNode);
            }
            else if (node is Pair)
            {
                treeNode.Text = "Pair";
                treeNode.Label = "Pair";
                ParseViewStateGraph(((Pair)node).First, depth + 1, "First: ", treeNode);
                ParseViewStateGraph(((Pair)node).Second, depth + 1, "Second: ", treeNode);
            }
            else if (node is ArrayList)
            {
                var list = node as ArrayList;
                for (var x = 0; x < list.Count; x++)
                {
                    // Each list element is labelled with its index, e.g. "(0) " and "(1) ".
                    ParseViewStateGraph(list[x], depth + 1, string.Format("({0}) ", x), treeNode, subIdx = x);
                }
            }
            else if (nodeType.IsArray)
            {
                var array = node as Array;
                var iterator = array.GetEnumerator();
                var x = 0;
                while (iterator.MoveNext())
                    ParseViewStateGraph(iterator.Current, depth + 1,
                        string.Format("({0}) ", x++), treeNode, subIdx = x);
            }
            else if (nodeType.IsPrimitive || node is string)
            {
                // Primitives and strings are leaves; their value fills column 2, and they have no
                // children.
                treeNode.Value = node;
            }
            else if (nodeType == typeof(IndexedString))
            {
                treeNode.Value = (node as IndexedString).Value;
            }
            else if (nodeType == typeof(HybridDictionary))
            {
                var hd = node as HybridDictionary;
                var idx = 0;
                foreach (DictionaryEntry entry in hd)
                {
                    // Each entry recurses as a DictionaryEntry node labelled with its key. That
                    // node shows the key as its value and recurses into the entry's value.
                    ParseViewStateGraph(entry, depth + 1, entry.Key.ToString(), treeNode, subIdx = idx++);
                }
            }
            else if (nodeType == typeof(DictionaryEntry))
            {
                var hd = (DictionaryEntry)node;
                treeNode.Value = hd.Key.ToString();
                ParseViewStateGraph(hd.Value, depth + 1, hd.Key.ToString(), treeNode);
            }
            else treeNode.Value = "Other";
        }


        /// <summary>
        /// Returns the indentation for the current level, which is always empty.
        /// </summary>
        /// <param name="depth">Recursion depth</param>
        /// <returns>An empty string</returns>
        protected virtual string Indent(int depth)
        {
            return string.Empty;
        }

        /// <summary>
        /// Turns a Type into a short name for the Type suitable for
        /// showing in the UI.
        /// </summary>
        /// <param name="type">The type to name</param>
        /// <returns>The last segment of the full type name</returns>
        private static string GetTypeName(Type type)
        {
            if (type == null)
                return null;

            // Keeps the text after the last dot, e.g. "System.Web.UI.Triplet" becomes "Triplet".
            string[] split = type.ToString().Split('.');
            return split[split.Length - 1];
        }
    }

    /// <summary>
    /// Tree row whose Label, Type and Value setters also write grid columns 0, 1 and 2 of Values.
    /// Values must be assigned before any of them is set.
    /// </summary>
    public class ViewStateItem : TreeGridItem
    {
        private string label;

        public string Label
        {
            get { return label; }
            set { Values[0] = label = value; }
        }

        public string Text
        {
            // Alias for Label. Setting Text also rewrites column 0.
            get {return Label; }
            set {Label = value;}
        }

        private object value;
        public object Value
        {
            get { return value; }
            set { Values[2] = this.value = value; }
        }

        private Type type;
        public Type Type
        {
            get { return type; }
            set
            {
                // Setting a null type leaves column 1 as it was.
                if (value != null)
                    Values[1] = value.ToString();
                type = value;
            }
        }
        
        public int Depth { get; set; }

        public int SubIndex { get; set; }

        /// <summary>
        /// Returns the value as a string with CR and LF characters
        /// written as escape sequences.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                if (Value == null)
                return null;

                string val = Value.ToString();

                // *** Crlf encode binary goodness
                if (val.IndexOfAny(new char[] { '\r', '\n' }) != -1)
                    val = val.Replace("\r", "\\r")
                             .Replace("\n", "\\n");

                return val;
            }
        }
    }
}
