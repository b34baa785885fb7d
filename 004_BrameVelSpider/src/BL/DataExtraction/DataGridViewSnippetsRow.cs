using System;
using System.Collections.Generic;
using System.Dynamic;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.BL.DataExtraction
{
    /// <summary>
    /// One page's row of a data extraction: the page's Url, one member per expression (named as
    /// the expression) holding what it extracted, and ___Snippets, where each expression's first
    /// match stands in the source.
    /// </summary>
    public class DataGridViewSnippetsRow : DynamicObject
    {
        private const string SnippetsKey = "___Snippets";
        private readonly CrawledPage page;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, SnippetDescriptor> snippets = new Dictionary<string, SnippetDescriptor>();

        public DataGridViewSnippetsRow(CrawledPage page)
        {
            this.page = page;
            values["Url"] = page.Url;
            values[SnippetsKey] = snippets;
        }

        public CrawledPage GetPage()
        {
            return page;
        }

        public Uri GetPageUri()
        {
            return page.GetPageFullUri();
        }

        /// <summary>
        /// The member's value; null when the row has none of that name.
        /// </summary>
        public object GetPropertyValue(string name)
        {
            object value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        internal void SetValue(string name, string value, SnippetDescriptor snippet)
        {
            values[name] = value;
            if (snippet != null)
            {
                snippets[name] = snippet;
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            return values.TryGetValue(binder.Name, out result);
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return values.Keys;
        }
    }
}
