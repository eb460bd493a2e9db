/*
 * Reads one element of a data-object collection through the proxy's request helper and handler,
 * and returns its outer XML. Each public method fixes a contract, data environment and element
 * name, then delegates to ReadSDD. When a response has no data, the result is an empty string.
 */
using System.Xml;
using Datev.Sdd.Data.ClientInterfaces;
using Datev.Sdd.Data.ClientPlugIn;


namespace DatevDataServer.Sdd
{
	internal class SDDReader
	{
		private const string filterExpression = "<FilterExpression>\r\n" +
			"<ComparisonExpression operator=\"NOT EQUAL TO\">\r\n" +
			"    <LeftOperand>\r\n" +
			"      <Field name=\"@Status\"/>\r\n" +
			"    </LeftOperand>\r\n" +
			"    <RightOperand>\r\n" +
			"      <Literal type=\"String\" value=\"0\"/>\r\n" +
			"    </RightOperand>\r\n" +
			"  </ComparisonExpression>\r\n" +
			"</FilterExpression>";

		public string ReadAdressaten(bool onlyActive)
		{
			return ReadSDD("Datev.Sdd.Contract.Browse.1.2", "Datev.DataEnvironment.Default", "KontaktDetail", onlyActive);
		}

		public string ReadInstitute()
		{
			return ReadSDD("Datev.Inst.Contract.1.0", "Datev.DataEnvironment.Default", "TELEFONIE", false);
		}

		// Reads the given element from the given Sdd container and contract using the data environment
		private string ReadSDD(string contractIdentifier, string dataEnvironment, string elementName, bool onlyActive)
		{
			IRequestHelper helper = Proxy.Instance.RequestHelper;
			IRequestHandler handler = Proxy.Instance.RequestHandler;

			Request request = helper.CreateDataObjectCollectionAccessReadRequest(elementName, contractIdentifier, dataEnvironment,
				onlyActive ? filterExpression : string.Empty);

			using (Response response = handler.Execute(request))
			{
				if (response.HasData)
				{
					XmlReader xmlReader = response.CreateReader();
					// MoveToContent skips the declaration, whitespace and comments, so
					// ReadOuterXml returns the root element with its children.
					xmlReader.MoveToContent();

					return xmlReader.ReadOuterXml();
				}
			}
			// Reached when the response has no data; the caller then reports length 0.
			return string.Empty;
		}
	}
}
