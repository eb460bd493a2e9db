#:project src/DatevDataServer.csproj
// Does the COM caller's part, as these machines have no COM.
using System;
using System.Diagnostics;

Trace.Listeners.Add(new ConsoleTraceListener());
DatevDataServer.IFunctions server = new DatevDataServer.DatevDataServer();
server.Init();
server.ReadAdressaten();
Console.WriteLine(server.GetAdressaten());
server.ReadInstitute();
Console.WriteLine(server.GetInstitute());
server.Cleanup();
