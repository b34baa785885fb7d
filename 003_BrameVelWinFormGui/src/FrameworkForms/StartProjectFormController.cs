using System;
using System.Linq;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.FrameworkForms
{
    /// <summary>
    /// Chooses the project to work with: one of the projects folder, or a new one whose name it
    /// checks and whose file it creates.
    /// </summary>
    public partial class StartProjectFormController : IController
    {
        private readonly IStartProjectFormView view;

        public StartProjectFormController(IStartProjectFormView view)
        {
            this.view = view;
            view.Controller = this;
        }

        public IView View
        {
            get { return view; }
        }

        public IFSNameHelper FsNameHelper { get; set; }

        public StartMode StartAs { get; set; }

        /// <summary>
        /// The project chosen or created.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// A valid name is one the file system takes and no project has yet, whatever its case;
        /// otherwise message tells why.
        /// </summary>
        public bool IsValidPrjName(string name, out string message)
        {
            message = GetPrjNameError(FsNameHelper, name);
            return message == null;
        }

        internal static string GetPrjNameError(IFSNameHelper fsNameHelper, string name)
        {
            switch (fsNameHelper.ValidateFileName(name))
            {
                case FSNameHelper.FileNameValidationResult.Valid:
                    return TheApp.Instance.Projects.Any(p => string.Compare(p.Name, name, StringComparison.InvariantCultureIgnoreCase) == 0)
                        ? string.Format(Strings.StartProjectNameExists, name) : null;
                case FSNameHelper.FileNameValidationResult.Empty:
                    return Strings.MessageEmptyNameNotAllowed;
                default:
                    return string.Format(Strings.StartProjectNameInvalid, name);
            }
        }

        /// <summary>
        /// Creates the project's file in the projects folder.
        /// </summary>
        public void InsertProject(string name)
        {
            new DBBuilder().Init(name, false);
        }
    }
}
