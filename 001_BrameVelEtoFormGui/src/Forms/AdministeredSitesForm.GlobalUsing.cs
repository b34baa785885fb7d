// Files importing both GUIs' namespaces mean this Eto view by the name it shares with its
// resources' holder in BrameVel.WinFormGui.
global using AdministeredSitesForm = BrameVel.EtoFormGui.Forms.AdministeredSitesForm;
