/*
 * Common contract of the options pages: a dirty flag, a way to apply AppState, a Text, and
 * disposal through IDisposable.
 */
using System;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
	public interface IOptionsForm : IDisposable
	{
		bool IsDirty { get; }
		void UpdateState(AppState appState);
		string Text { get; }
	}
}
