/*
 * Groups a named product with its component names and a list of product licenses, which always
 * starts empty. The single-component constructor wraps its argument in a one-element array.
 * ProductCollection maps each kit name to its products, and its Add accepts those products as
 * separate arguments.
 */
using System.Collections.Generic;

namespace Neurotec.ActivationWizard.Misc
{
	public class Product
	{
		public string Name { get; set; }
		public string[] Components { get; set; }
		public List<NLicenseProductInfoEx> Licenses { get; set; }

		public Product(string name, string component)
			: this(name, new[] { component })
		{
		}

		public Product(string name, params string[] components)
		{
			Name = name;
			Components = components;
			Licenses = new List<NLicenseProductInfoEx>();
		}
	}

	/// <summary>
	/// Product entries of each kit, keyed by kit name.
	/// </summary>
	public class ProductCollection : Dictionary<string, Product[]>
	{
		public new void Add(string name, params Product[] products)
		{
			base.Add(name, products);
		}
	}
}
