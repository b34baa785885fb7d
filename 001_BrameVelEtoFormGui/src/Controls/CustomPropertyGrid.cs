/*
 * Shows named groups of key/value properties as a two-column tree, with one tree model per
 * collection name and category rows that hold property rows. Callers fill a collection with
 * AddProperty, which stores PropertyItem objects per category, and then call Refresh to show it.
 * The first Refresh builds and caches the rows; later ones rewrite the text of the cached rows.
 * Each row carries its PropertyItem as Tag, which is how updates find their row and how
 * SelectedItem resolves the selection. Selection changes in the tree are re-raised as this
 * control's SelectedItemChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using Eto.Forms;
using GridColumn = Eto.Forms.GridColumn;
using System.ComponentModel;
using System.Linq.Expressions;

namespace BrameVel.EtoFormGui.Controls
{
    public class CustomPropertyGrid : Panel
    {
        /// <summary>
        /// Data for one property row. Instances are kept by reference as row tags, so changing one
        /// in place and refreshing updates the row it is shown in.
        /// </summary>
        public class PropertyItem
        {
            private string key;
            private string display;
            private string descr;
            private object propValue;

            public PropertyItem(string key, string display, string descr, object value)
            {
                this.key = key;
                this.display = display;
                this.propValue = value;
                this.descr = descr;
            }

            public string Key { get { return key; } set { this.key = value; } }
            public string Display { get { return display; } set { this.display = value; } }
            public string Description { get { return descr; } set { this.descr = value; } }
            public object Value { get { return propValue; } set { this.propValue = value; } }
        }

        private TreeGridView tree;
        /// <summary>
        /// Cached tree model per collection name, created on that collection's first Refresh and
        /// reused afterwards.
        /// </summary>
        Dictionary<string, TreeGridItemCollection> models = new Dictionary<string, TreeGridItemCollection>();
        /// <summary>
        /// Maps a collection name to its categories, kept sorted by name, and each category to its
        /// properties in insertion order.
        /// </summary>
        Dictionary<string, SortedList<string, List<PropertyItem>>> collections = new Dictionary<string, SortedList<string, List<PropertyItem>>>();

        /// <summary>
        /// Null when nothing is selected or when a category row is selected, since only property
        /// rows get a Tag.
        /// </summary>
        public PropertyItem SelectedItem { get { return (this.tree.SelectedItem as TreeGridItem)?.Tag as PropertyItem; } }

        public CustomPropertyGrid()
        {
            InitializeContent();
            
            Translate();
        }

        private void InitializeContent()
        {
            tree = new TreeGridView();
            // The two cells read Values[0] (the name) and Values[1] (the value text) of each row;
            // the name column has a fixed width of 170.
            tree.Columns.Add(new GridColumn() { DataCell = new MyCustomCell(true), Width = 170 });
            tree.Columns.Add(new GridColumn() { DataCell = new MyCustomCell(false) });

            tree.SelectedItemChanged += tree_SelectedItemChanged;

            this.Content = tree;
        }

        private void Instance_LanguageChanged(object sender, System.EventArgs e)
        {
            Translate();

            // The header is hidden and shown again right after Translate sets the new texts, so it
            // ends up visible.
            tree.ShowHeader = false;
            tree.ShowHeader = true;
        }

        private void Translate()
        {
            //translate
            var Resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPropertyGrid));
            // Header texts come from resources tied to this type, and a missing key gives a null
            // text.
            tree.Columns[0].HeaderText = Resources.GetString("lblProperty.Text");
            tree.Columns[1].HeaderText = Resources.GetString("lblValue.Text");
        }

        public void AddProperty(string collection, string categoryName, string key, string display, string descr, object value)
        {
            // A null category drops the property without an error.
            if (categoryName == null)
                return;

            if (!collections.ContainsKey(collection))
                collections[collection] = new SortedList<string, List<PropertyItem>>();

            var pageCollection = collections[collection];

            if (!pageCollection.ContainsKey(categoryName))
                AddNewCategory(collection, categoryName);

            var pageItems = pageCollection[categoryName];

            // Keys are matched only within the same category, so the same key under two categories
            // gives two separate items.
            var oldItem = pageItems.Where(x => x.Key == key).FirstOrDefault();

            if (oldItem != null)
            {
                // The models check is skipped if the collection has never been refreshed, since
                // models has no entry until then.
                if (models.ContainsKey(collection) && models[collection] == null)
                    return;

                // Updating the existing object keeps it as the Tag of its tree row, so the next
                // Refresh of an already built model rewrites that row.
                oldItem.Description = descr;
                oldItem.Display = display;
                oldItem.Key = key;
                oldItem.Value = value;
            }
            else
            {
                pageItems.Add(new PropertyItem(key, display, descr, value));
            }
        }

        public void AddNewCategory(string collection, string categoryName)
        {
            // The collection must already exist in collections, and SortedList.Add throws if the
            // category is already present; AddProperty checks both before calling.
            collections[collection].Add(categoryName, new List<PropertyItem>());
        }

        public void Refresh(string collection)
        {
            if (!models.ContainsKey(collection))
            {
                models[collection] = new TreeGridItemCollection();
                var model = models[collection];
                
                // The sorted copies are used only to build rows, and the stored lists keep
                // insertion order. Example: items shown as "b" then "a" become rows "a", "b" under
                // their category.
                SortedList<string, List<PropertyItem>> orderedColl = new SortedList<string, List<PropertyItem>>();
                var coll = collections[collection];
                
                foreach (var key in coll.Keys)
                {
                    var ordered = coll[key].OrderBy(x => x.Display).ToList();
                    orderedColl.Add(key, ordered);
                }
                coll = orderedColl;

                foreach (var categoryName in coll.Keys)
                {
                    var list = coll[categoryName];

                    TreeGridItem item1 = new TreeGridItem();
                    // Category rows hold the category name and an empty value, have no Tag, and
                    // start expanded.
                    item1.Values = new object[] { categoryName, string.Empty };
                    item1.Expanded = true;
                    model.Add(item1);

                    foreach (var prop in list)
                    {
                        TreeGridItem item2 = new TreeGridItem();
                        item2.Tag = prop;
                        // A null value shows as empty text.
                        item2.Values = new object[] { prop.Display, prop.Value != null ? prop.Value.ToString() : string.Empty };
                        item1.Children.Add(item2);
                    }
                }
                tree.DataStore = model;
            }
            else
            {
                var pages = collections[collection];
                var model = models[collection];

                foreach (var categoryName in pages.Keys)
                {
                    var list = pages[categoryName];
                    // Category rows are found by reference equality on Values[0]. This matches
                    // because that cell was set from the same key string when the model was built.
                    var item = model.Where(x => ((TreeGridItem)x).Values[0] == (object)categoryName).FirstOrDefault() as TreeGridItem;

                    foreach (var prop in list)
                    {
                        // Rows are found by their PropertyItem Tag. The set of rows is fixed by
                        // the first Refresh of this collection, and only their texts change here.
                        var propItem = item.Children.Where(x => ((TreeGridItem)x).Tag == prop).FirstOrDefault() as TreeGridItem;

                        propItem.Values = new object[] { prop.Display, prop.Value != null ? prop.Value.ToString() : string.Empty };
                    }
                }

                tree.DataStore = model;
                
            }
        }

        void tree_SelectedItemChanged(object sender, EventArgs e)
        {
            // Re-raised with this control as sender and with empty args.
            OnSelectedItemChanged(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> SelectedItemChanged;
        void OnSelectedItemChanged(object sender, EventArgs e)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave it null.
            var handler = SelectedItemChanged;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// A label cell whose text and tooltip both show one of the row's two values, picked by
        /// isName.
        /// </summary>
        private class MyCustomCell : CustomCell
        {
            bool isName;

            public MyCustomCell(bool isName)
            {
                this.isName = isName;
            }

            protected override Eto.Forms.Control OnCreateCell(CellEventArgs args)
            {
                var label = new Label();
                label.TextBinding.BindDataContext((TreeGridItem m) => isName ? m.Values[0].ToString() : m.Values[1].ToString());
                label.Bind(c => c.ToolTip, args, (a) => isName ? ((TreeGridItem)a.Item).Values[0].ToString() : ((TreeGridItem)a.Item).Values[1].ToString());

                return label;
            }

            protected override void OnConfigureCell(CellEventArgs args, Eto.Forms.Control control)
            {
                base.OnConfigureCell(args, control);
            }
        }

    }
}
