// Files importing both GUIs' namespaces mean these Eto tool windows by the names they share with
// their texts' holders in BrameVel.WinFormGui.Tools (ToolWindowTexts.cs).
global using DomWindow = BrameVel.EtoFormGui.Tools.DomWindow;
global using FindResultWindow = BrameVel.EtoFormGui.Tools.FindResultWindow;
global using HeadingsWindow = BrameVel.EtoFormGui.Tools.HeadingsWindow;
global using HistogramWindow = BrameVel.EtoFormGui.Tools.HistogramWindow;
global using HRefLangWindow = BrameVel.EtoFormGui.Tools.HRefLangWindow;
global using HtmlWindow = BrameVel.EtoFormGui.Tools.HtmlWindow;
global using HttpIssuesWindow = BrameVel.EtoFormGui.Tools.HttpIssuesWindow;
global using LangDirectivesWindow = BrameVel.EtoFormGui.Tools.LangDirectivesWindow;
global using NonCrawledWindow = BrameVel.EtoFormGui.Tools.NonCrawledWindow;
global using OutputWindow = BrameVel.EtoFormGui.Tools.OutputWindow;
global using PageCssJsWindow = BrameVel.EtoFormGui.Tools.PageCssJsWindow;
global using PageImgsWindow = BrameVel.EtoFormGui.Tools.PageImgsWindow;
global using PageLinksWindow = BrameVel.EtoFormGui.Tools.PageLinksWindow;
global using PlainTextWindow = BrameVel.EtoFormGui.Tools.PlainTextWindow;
global using PropertyWindow = BrameVel.EtoFormGui.Tools.PropertyWindow;
global using SingleSerpPreviewWindow = BrameVel.EtoFormGui.Tools.SingleSerpPreviewWindow;
global using ValidationWindow = BrameVel.EtoFormGui.Tools.ValidationWindow;
global using ViewStateWindow = BrameVel.EtoFormGui.Tools.ViewStateWindow;
