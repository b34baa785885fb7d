using System.Reflection;
using System.Runtime.InteropServices;

// Read by Program.Main (the Guid names the single-instance channel), the about box, the edition
// mediator (product name) and the update check (version).
[assembly: AssemblyTitle("BrameVel")]
[assembly: AssemblyDescription("Site crawler and SEO analyser")]
[assembly: AssemblyCompany("BrameVel")]
[assembly: AssemblyProduct("BrameVel")]
[assembly: AssemblyCopyright("Copyright (c) BrameVel")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: Guid("2cbfaa54-922f-4092-85d3-76a74bccbd1d")]
