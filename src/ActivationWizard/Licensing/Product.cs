/*
 * Plain data holders for the product choice. Product pairs a name with its component names and a
 * license list that starts empty and is filled by callers. ProductDescription forms a tree of
 * titled entries whose ToString returns Title for display.
 */
using System.Collections.Generic;
using Neurotec.Licensing.Domain.Entities.Licensing;

namespace Neurotec.ActivationWizard.Licensing
{
    public class Product
    {
        public string Name { get; set; }
        public string[] Components { get; set; }
        public List<ProductInfo> Licenses { get; set; }

        /// <summary>
        /// Wraps the single component in a one-element array.
        /// </summary>
        public Product(string name, string component)
            : this(name, new string[] { component })
        { }

        public Product(string name, string[] components)
        {
            this.Name = name;
            this.Components = components;
            this.Licenses = new List<ProductInfo>();
        }       
    }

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
        /// <summary>
        /// Hides List.Add. It builds a group node with an empty description and the given children,
        /// adds it, and returns it so the caller can use it further.
        /// </summary>
        public new ProductDescription Add(string title, params ProductDescription[] products)
        {
            ProductDescription item = new ProductDescription(title, string.Empty) { Products = products };
            base.Add(item);
            return item;
        }
    }
}
