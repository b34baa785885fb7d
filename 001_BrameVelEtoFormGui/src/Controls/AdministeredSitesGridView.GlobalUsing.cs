// Files importing both GUIs' namespaces mean this Eto view by the name it shares with its
// resources' holder in BrameVel.WinFormGui.
global using AdministeredSitesGridView = BrameVel.EtoFormGui.Controls.AdministeredSitesGridView;
