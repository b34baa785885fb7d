/*
 * Sets out the base controller contracts. IController exposes its view. IDataProcessor raises
 * events around processing, loading from the database, loading into the UI and readiness, plus one
 * event that carries computed session data.
 */
using System;

namespace BrameVel.WinFormGui.Forms
{
    public interface IController
    {
        IView View { get; }
    }

    public interface IDataProcessor
    {
        event EventHandler DataProcessed;
        event EventHandler DataProcessing;
        
        bool DataLoadsAsynchronically { get; set; }
        event EventHandler DataLoadingFromDB;
        event EventHandler DataLoadedFromDB;
        event EventHandler DataLoadingInUI;
        event EventHandler DataLoadedInUI;
        event EventHandler DataIsReady;

        event EventHandler<Spider.ItemEventArgs<Spider.DB.SessionData>> SessionDataComputed;
    }
}
