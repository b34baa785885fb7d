/*
 * Exposes the list box's DataStore through IEmptyControlC2A, so code written against that
 * interface can read its items.
 */
using System.Collections.Generic;
using Eto.Forms;
using BrameVel.EtoFormGui.Helpers;


namespace BrameVel.EtoFormGui.Controls
{
    /// <summary>
    /// Represents the ListBoxWrapper
    /// </summary> 
    public class ListBoxWrapper : ListBox, IEmptyControlC2A
    {
        IEnumerable<object> IEmptyControlC2A.DataStore
        {
            get { return DataStore; }
        }

    }
}
