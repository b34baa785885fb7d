/*
 * Gives a DOM node's XPath and its outer and inner HTML as strings.
 */
using System;

namespace BrameVel.WinFormGui.Controls {
    public interface IDomNode {
        String GetXPath();
        String GetOuterHtml();
        String GetInnerHtml();
    }
}
