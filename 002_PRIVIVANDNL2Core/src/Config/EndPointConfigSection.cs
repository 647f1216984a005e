using System.Configuration;

namespace PRIVIVAN.DNL2.Core.Config
{
	/// <summary>
	/// An endpoint's configuration section: &lt;parameters&gt;&lt;add name="" value=""/&gt;&lt;/parameters&gt;.
	/// </summary>
	public class EndPointConfigSection : ConfigurationSection
	{
		[ConfigurationProperty("parameters")]
		[ConfigurationCollection(typeof(ParameterElement))]
		public ParameterElementCollection Parameters { get { return (ParameterElementCollection)this["parameters"]; } }
	}

	public class ParameterElementCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement() { return new ParameterElement(); }
		/// <summary>
		/// Name is the key, so two entries with the same name make the section fail to load.
		/// </summary>
		protected override object GetElementKey(ConfigurationElement element) { return ((ParameterElement)element).Name; }
	}

	public class ParameterElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsKey = true, IsRequired = true)]
		public string Name { get { return (string)this["name"]; } }

		/// <summary>
		/// Optional, unlike name.
		/// </summary>
		[ConfigurationProperty("value")]
		public string Value { get { return (string)this["value"]; } }
	}
}
