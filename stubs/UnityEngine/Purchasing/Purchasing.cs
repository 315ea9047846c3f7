// Stand-in for the engine's in-app purchasing core (UnityEngine.Purchasing): a store that answers unpaid.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum FakeStoreUIMode { StandardUser }
	public enum AndroidStore { GooglePlay, CloudMoolah, SamsungApps }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product item, PurchaseFailureReason r);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(Product product, string payload);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
		public AndroidStore androidStore { get { return AndroidStore.GooglePlay; } }
	}

	public class ConfigurationBuilder
	{
		internal readonly StoreConfiguration config = new StoreConfiguration();

		public List<ProductDefinition> products { get; } = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>
		/// The product type and the store-specific ids are ignored here; Unity IAP keeps both in
		/// the product definition it builds.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			if (!products.Exists(p => p.id == id)) {
				products.Add(new ProductDefinition(id));
			}
			return this;
		}

		// every store configuration interface is served by one object that keeps the values
		public T Configure<T>() { return (T)(object)config; }
	}

	// store-specific product ids: store name -> id
	public class IDs : IEnumerable
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) {
				ids[store] = id;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() { return ids.GetEnumerator(); }
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id) { this.id = id; }

		public string id { get; }
	}

	public class ProductMetadata
	{
		internal ProductMetadata(string title) { localizedTitle = title; }

		public string localizedTitle { get; }
		public string localizedDescription { get { return ""; } }
		public string isoCurrencyCode { get { return ""; } }
		/// <summary>
		/// Price, currency code and description are fixed as zero or empty in this stub; in Unity
		/// IAP they are filled in from the product data the store returns.
		/// </summary>
		public decimal localizedPrice { get { return 0m; } }
		public string localizedPriceString { get { return ""; } }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata(definition.id);
		}

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// Always true in this stub; in Unity IAP it depends on whether the store returned the
		/// product as purchasable.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		// no purchase is paid, so no product has a transaction or a receipt
		public string transactionID { get { return null; } }
		public string receipt { get { return null; } }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] all) { this.all = all; }

		public Product[] all { get; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
	}

	public static class UnityPurchasing
	{
		// answers at once: the builder's products, none with a receipt
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0) {
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			Product[] all = builder.products.ConvertAll(d => new Product(d)).ToArray();
			listener.OnInitialized(new StoreController(listener, new ProductCollection(all)), new StoreExtensions());
		}
	}

	class StoreController : IStoreController
	{
		readonly IStoreListener listener;

		public StoreController(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; }

		public void InitiatePurchase(Product product) { InitiatePurchase(product, null); }

		// every purchase is declined: nothing is paid
		public void InitiatePurchase(Product product, string payload)
		{
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public void ConfirmPendingPurchase(Product product) { }
	}
}
