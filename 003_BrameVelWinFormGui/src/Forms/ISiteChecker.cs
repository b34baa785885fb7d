/*
 * Checker run over administered sites keyed by Uri; because of ref, CanRunCheck can replace the
 * caller's message.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL.Sites;

namespace BrameVel.WinFormGui.Forms
{
    public interface ISiteChecker
    {
        bool CanRunCheck(ref String message);
        void RunCheck(IDictionary<Uri, AdministeredSite> dic);
    }

}
