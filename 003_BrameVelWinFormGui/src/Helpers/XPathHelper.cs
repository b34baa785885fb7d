using System.Xml.XPath;

namespace BrameVel.WinFormGui.Helpers
{
    public static class XPathHelper
    {
        /// <summary>
        /// True when the expression compiles and selects nodes (not a number, text or boolean).
        /// </summary>
        public static bool ValidateXPathAsNodeSet(string xpath)
        {
            try
            {
                return XPathExpression.Compile(xpath).ReturnType == XPathResultType.NodeSet;
            }
            catch (XPathException)
            {
                return false;
            }
        }
    }
}
