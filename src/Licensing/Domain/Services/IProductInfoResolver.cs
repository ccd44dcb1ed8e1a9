/*
 * Looks up products: builds a ProductId from a number, type and OS, maps an id to its info, and
 * lists all products or a filtered set.
 */
using Neurotec.Licensing.Domain.Entities.Licensing;

namespace Neurotec.Licensing.Domain.Services
{
	public interface IProductInfoResolver
	{
		ProductId GetProductId(uint productId, ProductType productType, OSType osType);

		ProductInfo GetProductInfo(ProductId productId);

		ProductId[] GetProducts();

		ProductId[] GetProducts(ProductType productType, DeliveryType deliveryType);
	}
}
