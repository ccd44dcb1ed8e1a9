/*
 * Holds key/value settings as an XML document in memory, stored in a file in the program's folder.
 * The constructor starts with an empty settings root, so reads and writes work without Load. Load
 * replaces the whole document when the file exists, which drops earlier changes. Only Save writes
 * to disk.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Neurotec.Licensing.Domain.Misc
{
	/// <summary>
	/// Key/value settings kept in an XML file beside the program:
	/// &lt;settings&gt;&lt;add key="..." value="..." /&gt;&lt;/settings&gt;.
	/// </summary>
	public class AppSettingsWriter
	{
		#region Constructors

		public AppSettingsWriter(string fileName)
		{
			_path = Path.Combine(Utilities.GetCurrentApplicationLocation(), fileName);
			_document = new XDocument(new XElement("settings"));
		}

		#endregion

		#region Load/Save

		/// <summary>
		/// A missing file leaves the settings empty.
		/// </summary>
		public void Load()
		{
			if (File.Exists(_path))
			{
				_document = XDocument.Load(_path);
			}
		}

		public void Save()
		{
			_document.Save(_path);
		}

		#endregion

		#region Properties

		public string GetProperty(string key, string defaultValue)
		{
			var element = Find(key);
			// An entry without a value attribute yields null, not the default.
			return element != null ? (string)element.Attribute("value") : defaultValue;
		}

		public void SetProperty(string key, string value)
		{
			var element = Find(key);
			if (element == null)
			{
				element = new XElement("add", new XAttribute("key", key));
				_document.Root.Add(element);
			}
			element.SetAttributeValue("value", value);
		}

		private XElement Find(string key)
		{
			// With a duplicate key, only its first add element is read or updated.
			return _document.Root.Elements("add").FirstOrDefault(x => (string)x.Attribute("key") == key);
		}

		#endregion

		#region Fields

		private readonly string _path;
		private XDocument _document;

		#endregion
	}
}
