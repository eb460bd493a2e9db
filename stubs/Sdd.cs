// Stand-in for the SDD client, which needs its vendor's data service: it answers each read
// from the XML file that the environment variable SDD_DATA names (see README).
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Datev.Sdd.Data.ClientInterfaces;


namespace Datev.Sdd.Data.ClientInterfaces
{
	public class Request
	{
		internal string ElementName, ContractIdentifier, DataEnvironment, FilterExpression;
	} // Request

	public class Response : IDisposable
	{
		internal XElement Root;

		public bool HasData
		{
			get { return Root.HasElements; }
		}

		public XmlReader CreateReader()
		{
			return Root.CreateReader();
		}

		public void Dispose()
		{
		}
	} // Response

	public interface IRequestHelper
	{
		Request CreateDataObjectCollectionAccessReadRequest(string elementName, string contractIdentifier, string dataEnvironment, string filterExpression);
	} // IRequestHelper

	public interface IRequestHandler
	{
		Response Execute(Request request);
	} // IRequestHandler
} // namespace

namespace Datev.Sdd.Data.ClientPlugIn
{
	public class Proxy : IRequestHelper, IRequestHandler
	{
		public static readonly Proxy Instance = new Proxy();
		public IRequestHelper RequestHelper { get { return this; } }
		public IRequestHandler RequestHandler { get { return this; } }

		public Request CreateDataObjectCollectionAccessReadRequest(string elementName, string contractIdentifier, string dataEnvironment, string filterExpression)
		{
			return new Request { ElementName = elementName, ContractIdentifier = contractIdentifier, DataEnvironment = dataEnvironment, FilterExpression = filterExpression };
		}

		// Answers with one root element holding, in file order, the requested records that pass the filter.
		public Response Execute(Request request)
		{
			XElement comparison = request.FilterExpression == string.Empty ? null : XElement.Parse(request.FilterExpression).Element("ComparisonExpression");
			return new Response
			{
				Root = new XElement("Response", XDocument.Load(Environment.GetEnvironmentVariable("SDD_DATA")).Root.Elements("Contract")
					.Where(c => (string)c.Attribute("id") == request.ContractIdentifier && (string)c.Attribute("dataEnvironment") == request.DataEnvironment)
					.Elements(request.ElementName)
					.Where(record => comparison == null || Passes(record, comparison)))
			};
		}

		// Evaluates a ComparisonExpression: the attribute that the Field names against the Literal's value.
		private static bool Passes(XElement record, XElement comparison)
		{
			if ((string)comparison.Attribute("operator") != "NOT EQUAL TO")
				throw new NotSupportedException((string)comparison.Attribute("operator"));
			string field = comparison.Element("LeftOperand").Element("Field").Attribute("name").Value.TrimStart('@');
			return (string)record.Attribute(field) != comparison.Element("RightOperand").Element("Literal").Attribute("value").Value;
		}
	} // Proxy
} // namespace
