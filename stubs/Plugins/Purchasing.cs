// Stand-in for Unity IAP (UnityEngine.Purchasing): the store lists each product the game adds at
// a stand-in price of 0.99, with no receipt, and answers every purchase unpaid. Only a test's
// own call (Store.ApproveNextPurchase, internal) makes it approve one.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined }

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedTitle { get; internal set; }
		public string localizedDescription { get; internal set; }
		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool hasReceipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> list = new List<Product>();

		public Product WithID(string id)
		{
			foreach (Product p in list) if (p.definition.id == id) return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		internal static Store store;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			store = new Store(listener, builder);
			// OnInitialized runs before Initialize returns, whereas Unity IAP reports
			// initialization later.
			listener.OnInitialized(store, store);
		}

		internal static void EndSession()
		{
			store = null;
			Store.approved.Clear();
		}
	}

	internal class Store : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;
		readonly ProductCollection collection = new ProductCollection();
		internal static readonly HashSet<string> approved = new HashSet<string>();

		internal Store(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			foreach (ProductDefinition d in builder.products)
				collection.list.Add(new Product { definition = d, metadata = new ProductMetadata { localizedTitle = d.id, localizedDescription = d.id, localizedPrice = 0.99m } });
		}

		/// <summary>For a test only: the next purchase of that product is paid.</summary>
		internal static void ApproveNextPurchase(string productId) { approved.Add(productId); }

		public ProductCollection products { get { return collection; } }

		public void InitiatePurchase(Product product)
		{
			if (product == null) return;
			if (!approved.Remove(product.definition.id))
			{
				Debug.Log("Store: purchase of " + product.definition.id + " not paid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			Debug.Log("Store: purchase of " + product.definition.id + " paid");
			if (product.definition.type != ProductType.Consumable) product.hasReceipt = true;
			// The returned PurchaseProcessingResult is ignored, so Pending does not keep the
			// purchase open as it does in Unity IAP.
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}
	}
}
