/*
 * Session picker contract. The controller is passed in through SetControl, the grid is filled from
 * a CrawlingSession list, and SelectedSession reads the user's choice back.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BrameVel.Spider;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Forms
{
    public interface ISessionPickerView
    {
        void SetControl(SessionPickerController control);
        CrawlingSession SelectedSession { get; }
        void PopulateGrid(List<CrawlingSession> sessionsList);
    }
}
