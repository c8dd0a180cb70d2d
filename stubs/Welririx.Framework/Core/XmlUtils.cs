// Stand-in for the framework's XML helpers (Welririx.Core.XmlUtils): loading an XML file.
using System;
using System.Xml;

namespace Welririx.Core
{
	public static class XmlUtils
	{
		/// <summary>Loads the file into document; an error result when it cannot be read.</summary>
		public static Result LoadXMLDomFromFile(string path, out XmlDocument document)
		{
			document = new XmlDocument();
			try
			{
				document.Load(path);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(1, ResultSeverity.Error, ex);
			}
		}
	}
}
