using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BrameVel.BL.DataExtraction
{
    /// <summary>
    /// Turns a CSS selector into the XPath that selects the same elements. Handles the simple
    /// selectors: type and *, #id, .class, [attr], [attr=v], [attr^=v], [attr$=v], [attr*=v],
    /// [attr~=v], the descendant and child (&gt;) combinators and selector lists (,).
    /// </summary>
    public static class CssSelector
    {
        private static readonly Regex part = new Regex(
            @"\G(?:(?<tag>[\w-]+|\*)|#(?<id>[\w-]+)|\.(?<cls>[\w-]+)|\[\s*(?<attr>[\w-]+)\s*(?:(?<op>[\^$*~]?=)\s*(?:""(?<val>[^""]*)""|'(?<val>[^']*)'|(?<val>[^\]\s]*))\s*)?\])");

        public static string ToXPath(string css)
        {
            return string.Join(" | ", css.Split(',').Select(g => GroupToXPath(g.Trim())));
        }

        private static string GroupToXPath(string group)
        {
            var xpath = new StringBuilder();
            string axis = "//";
            foreach (string token in Regex.Split(group, @"\s*(>)\s*|\s+").Where(t => t.Length > 0))
            {
                if (token == ">")
                {
                    axis = "/";
                    continue;
                }
                xpath.Append(axis).Append(CompoundToStep(token));
                axis = "//";
            }
            return xpath.ToString();
        }

        private static string CompoundToStep(string compound)
        {
            string tag = "*";
            var predicates = new StringBuilder();
            int at = 0;
            for (Match m = part.Match(compound); m.Success && m.Length > 0; m = part.Match(compound, at))
            {
                at = m.Index + m.Length;
                if (m.Groups["tag"].Success)
                {
                    tag = m.Groups["tag"].Value;
                }
                else if (m.Groups["id"].Success)
                {
                    predicates.AppendFormat("[@id='{0}']", m.Groups["id"].Value);
                }
                else if (m.Groups["cls"].Success)
                {
                    predicates.AppendFormat("[contains(concat(' ',normalize-space(@class),' '),' {0} ')]", m.Groups["cls"].Value);
                }
                else
                {
                    predicates.Append(AttributeTest(m.Groups["attr"].Value, m.Groups["op"].Value, m.Groups["val"].Value));
                }
            }
            if (at != compound.Length)
            {
                throw new System.ArgumentException("Unsupported CSS selector: " + compound);
            }
            return tag + predicates;
        }

        private static string AttributeTest(string attr, string op, string val)
        {
            string a = "@" + attr, v = "'" + val + "'";
            switch (op)
            {
                case "=": return string.Format("[{0}={1}]", a, v);
                case "^=": return string.Format("[starts-with({0},{1})]", a, v);
                case "$=": return string.Format("[substring({0},string-length({0})-string-length({1})+1)={1}]", a, v);
                case "*=": return string.Format("[contains({0},{1})]", a, v);
                case "~=": return string.Format("[contains(concat(' ',normalize-space({0}),' '),' {1} ')]", a, val);
                default: return "[" + a + "]";
            }
        }
    }
}
