/*
 * A source raises ShowInDom with a CodeCoord so that listeners can move to that place in the DOM.
 */
using System;
using BrameVel.Spider;

namespace BrameVel.WinFormGui.Forms
{
    interface IShowInDomSource
    {
        event EventHandler<ItemEventArgs<CodeCoord>> ShowInDom;
    }
}
