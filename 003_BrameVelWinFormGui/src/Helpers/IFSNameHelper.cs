/*
 * Checks characters, file names and file paths for file-system validity and sanitizes user input.
 * For a file name it returns a detailed FSNameHelper.FileNameValidationResult.
 */
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;

namespace BrameVel.WinFormGui.Helpers
{
	public interface IFSNameHelper
	{
		bool IsCharValid(char c);
		bool IsFilePathValid(string filePath);
		string Sanitize(string userInput);
		bool IsFileNameValid(string fileName);
		FSNameHelper.FileNameValidationResult ValidateFileName(string fileName);
	}
}
