/*
 * Runs the server through IFunctions against a temporary XML file. The static constructor writes
 * the file and captures trace output, and each test instance points SDD_DATA at that file. Each
 * test calls a Read method before the matching Get.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;


namespace DatevDataServer.Tests
{
	// One class: the server's buffers and the SDD_DATA setting are process-wide.
	public class DatevDataServerTests
	{
		/// <summary>
		/// Shared by every test, so a trace check may match text that another test wrote.
		/// </summary>
		static readonly StringWriter trace = new StringWriter();
		static readonly string data = Path.GetTempFileName();
		readonly IFunctions server = new DatevDataServer();

		static DatevDataServerTests()
		{
			Trace.Listeners.Add(new TextWriterTraceListener(trace));
			// The Status values 1 and 0 let the Adressaten test tell the kept contact from the
			// dropped one.
			File.WriteAllText(data, "<Sdd><Contract id=\"Datev.Sdd.Contract.Browse.1.2\" dataEnvironment=\"Datev.DataEnvironment.Default\">" +
				"<KontaktDetail Status=\"1\" Name=\"Meyer\"/><KontaktDetail Status=\"0\" Name=\"Schulz\"/></Contract>" +
				"<Contract id=\"Datev.Inst.Contract.1.0\" dataEnvironment=\"Datev.DataEnvironment.Default\"><TELEFONIE Status=\"0\" Name=\"Bank\"/></Contract></Sdd>");
		}

		public DatevDataServerTests()
		{
			// Reset for each test because the last test points the variable at a missing file.
			Environment.SetEnvironmentVariable("SDD_DATA", data);
		}

		[Fact]
		public void InitTraces()
		{
			server.Init();
			Assert.Contains("DDS_CO_Init: Hello", trace.ToString());
		}

		[Fact]
		public void ReadAdressatenHandsOverActiveContactsOnce()
		{
			int length = server.ReadAdressaten();
			string xml = server.GetAdressaten();
			Assert.Equal(xml.Length, length);
			Assert.Contains("Meyer", xml);
			Assert.DoesNotContain("Schulz", xml);
			// A second Get is expected to return null once the buffer has been handed over.
			Assert.Null(server.GetAdressaten());
		}

		[Fact]
		public void ReadInstituteIsUnfiltered()
		{
			int length = server.ReadInstitute();
			string xml = server.GetInstitute();
			Assert.Equal(xml.Length, length);
			Assert.Contains("Bank", xml);
		}

		[Fact]
		public void ReadAfterGetReturnsZeroWhenDataCannotBeRead()
		{
			server.ReadAdressaten();
			server.GetAdressaten();
			server.ReadInstitute();
			server.GetInstitute();
			Environment.SetEnvironmentVariable("SDD_DATA", data + ".missing");
			Assert.Equal(0, server.ReadAdressaten());
			Assert.Equal(0, server.ReadInstitute());
			Assert.Contains("DDS_CO_ReadAdressaten: Error", trace.ToString());
		}
	} // DatevDataServerTests
} // namespace
