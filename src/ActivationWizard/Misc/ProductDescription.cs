/*
 * Builds a titled tree of descriptions: each ProductDescription has a title, a text and optional
 * child products, and its ToString shows only the title. ProductDescriptionCollection.Add creates
 * a group node with an empty description whose children are the given products, appends it to the
 * list and returns it.
 */
using Neurotec.Licensing;
using System.Collections.Generic;

namespace Neurotec.ActivationWizard.Misc
{
	public class ProductDescription
	{
		public ProductDescription(string title, string descriptions)
		{
			Title = title;
			Description = descriptions;
		}
		public string Title { get; set; }
		public string Description { get; set; }
		public ProductDescription[] Products { get; set; }

		public override string ToString()
		{
			return Title;
		}
	}

	public class ProductDescriptionCollection : List<ProductDescription>
	{
		public ProductDescription Add(string title, params ProductDescription[] products)
		{
			ProductDescription description = new ProductDescription(title, string.Empty);
			description.Products = products;
			Add(description);
			return description;
		}
	}
}
