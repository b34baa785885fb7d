// The Eto files of this folder name Eto's Widget (its Parent, its NativeHandle) without importing
// the Eto namespace; the name means that type throughout the program.
global using Widget = Eto.Widget;
