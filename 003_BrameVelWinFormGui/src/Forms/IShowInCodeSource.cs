/*
 * A source raises ShowInCode with a CodeCoord so that listeners can move to that place in code.
 */
using System;
using BrameVel.Spider;

namespace BrameVel.WinFormGui.Forms
{
    interface IShowInCodeSource
    {
        event EventHandler<ItemEventArgs<CodeCoord>> ShowInCode;
    }
}
