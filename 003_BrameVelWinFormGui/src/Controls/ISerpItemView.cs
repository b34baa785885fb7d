/*
 * SERP item view that extends IView: it sets title, description and page path in one call, and
 * toggles its visibility.
 */
using System;

namespace BrameVel.WinFormGui.Controls
{
    public interface ISerpItemView : Forms.IView
    {
        void SetContent(String title, String description, String pagePath);

        void SetVisible(bool visible);
    }
}
