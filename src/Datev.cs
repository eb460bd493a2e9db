/*
 * A COM-registered server that fetches address and institute data as XML strings through
 * SDDReader. Each Read method stores the XML in a static field and returns its length. The
 * matching Get method then hands the string over and clears the field. Callers must call Read
 * before Get. Because the fields are static, every instance shares them.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;


namespace DatevDataServer
{
	[Guid("95B2DB87-C503-4305-9FB8-08260D3D5A59")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IFunctions
	{
		void Init();
		int ReadAdressaten();
		string GetAdressaten();
		int ReadInstitute();
		string GetInstitute();
		void Cleanup();
	} // IFunctions

	[Guid("BD35FB6E-2136-4955-AA5B-738424B227D8")]
	[ClassInterface(ClassInterfaceType.None)]
	public class DatevDataServer : IFunctions
	{
		public DatevDataServer()
		{
		}

		public void Init()
		{
			Trace.WriteLine("DDS_CO_Init: Hello");
		} // Init

		/// <summary>
		/// Shared buffer between ReadAdressaten and GetAdressaten, kept across instances because it
		/// is static.
		/// </summary>
		static string adressaten = "";
		public int ReadAdressaten()
		{
			Trace.WriteLine("DDS_CO_ReadAdressaten");
			try
			{
				Sdd.SDDReader reader = new Sdd.SDDReader();
				// Passing true makes SDDReader apply its status filter to the request.
				adressaten = reader.ReadAdressaten(true);
			}
			catch (Exception e)
			{
				adressaten = "";
				Trace.WriteLine("DDS_CO_ReadAdressaten: Error: " + e.Message);
				Trace.WriteLine(e.StackTrace);
			}
			// On failure the buffer is emptied, so the length is 0.
			Trace.WriteLine("DDS_CO_ReadAdressaten: Adressaten size: " + adressaten.Length);
			return adressaten.Length;
		}
		public string GetAdressaten()
		{
			string tmp = adressaten;
			// After a Get, the field is null, so a second Get without a new Read returns null
			// rather than an empty string.
			adressaten = null;
			return tmp;
		}

		static string institute = "";
		public int ReadInstitute()
		{
			try
			{
				Sdd.SDDReader reader = new Sdd.SDDReader();
				// No status filter is requested here, unlike the address read.
				institute = reader.ReadInstitute();
			}
			catch (Exception e)
			{
				institute = "";
				Trace.WriteLine("DDS_CO_ReadInstitute: Error: " + e.Message);
				Trace.WriteLine(e.StackTrace);
			}
			Trace.WriteLine("DDS_CO_ReadInstitute: Institute size: " + institute.Length);
			return institute.Length;
		}
		public string GetInstitute()
		{
			string tmp = institute;
			institute = null;
			return tmp;
		}

		public void Cleanup()
		{
		}
	} // DatevDataServer
} // namespace
