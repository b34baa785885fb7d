using System.Collections.Generic;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Helpers
{
    /// <summary>
    /// This is for middle control on StartPageForm.
    /// </summary>
    public interface IEmptyControlC2A
    {
        /// <summary>
        /// Items shown by the middle control on the start page.
        /// </summary>
        IEnumerable<object> DataStore { get; }
    }
}
