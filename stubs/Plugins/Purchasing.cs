// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing plugin: initializes with the configured
// products, none with a receipt; every purchase fails and restore reports failure (nothing is paid).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum AndroidStore { GooglePlay }
	public enum FakeStoreUIMode { StandardUser }
	public enum PurchaseProcessingResult { Complete }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PaymentDeclined }

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public interface IStoreConfiguration { }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public ProductDefinition(string id) { this.id = id; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public ProductMetadata(string priceString, string title) { localizedPriceString = priceString; localizedTitle = title; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Always false in this stub, whereas in Unity IAP a product the user owns, such as a
		/// bought non-consumable, carries a receipt.
		/// </summary>
		public bool hasReceipt { get { return false; } }
		internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
	}

	public class ProductCollection
	{
		private readonly Product[] FProducts;
		internal ProductCollection(Product[] products) { FProducts = products; }
		public Product[] all { get { return FProducts; } }
		public Product WithID(string id) { return Array.Find(FProducts, p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> FStoreIds = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string _s in stores) FStoreIds[_s] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return FStoreIds.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		public AndroidStore androidStore { get; private set; }
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
		public static StandardPurchasingModule Instance(AndroidStore androidStore) { return new StandardPurchasingModule { androidStore = androidStore }; }
	}

	public class ConfigurationBuilder
	{
		private class GooglePlayConfiguration : IGooglePlayConfiguration { public void SetPublicKey(string key) { } }
		private readonly GooglePlayConfiguration FGooglePlay = new GooglePlayConfiguration();

		public HashSet<ProductDefinition> products { get; private set; }

		private ConfigurationBuilder() { products = new HashSet<ProductDefinition>(); }
		public static ConfigurationBuilder Instance(StandardPurchasingModule first) { return new ConfigurationBuilder(); }
		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)FGooglePlay; }

		/// <summary>
		/// The product type and store IDs are dropped and only the id is kept, whereas Unity IAP
		/// keeps them with the definition.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Only a test's own code sets this; while false (always, outside tests) nothing is ever paid.
		public static bool PayForTests = false;

		// Products carry the fake store's metadata, as Unity IAP gives off a real store.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> _products = new List<Product>();
			foreach (ProductDefinition _d in builder.products)
				_products.Add(new Product(_d, new ProductMetadata("$0.01", "Fake title for " + _d.id)));
			Store _store = new Store(listener, new ProductCollection(_products.ToArray()));
			listener.OnInitialized(_store, _store);
		}

		private class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			private readonly IStoreListener FListener;
			public ProductCollection products { get; private set; }

			public Store(IStoreListener listener, ProductCollection products) { FListener = listener; this.products = products; }

			public void InitiatePurchase(Product product)
			{
				// The answer comes before InitiatePurchase returns, not after a store dialog as in
				// Unity IAP.
				if (PayForTests) FListener.ProcessPurchase(new PurchaseEventArgs(product));
				else FListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

			/// <summary>
			/// The callback comes at once and no purchase is replayed through ProcessPurchase,
			/// whereas Unity IAP calls ProcessPurchase for each restored purchase.
			/// </summary>
			public void RestoreTransactions(Action<bool> callback) { callback(PayForTests); }
		}
	}
}
