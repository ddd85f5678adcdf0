// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: a store that offers the products
// that it is given and answers every purchase unpaid. Nothing here calls ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string key);
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
		public Product(string id) => definition = new ProductDefinition { id = id, storeSpecificId = id };
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) => all.Find(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
		public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
	}

	// The product's identifier in each store.
	public class IDs : IEnumerable
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();
		public void Add(string id, string store) => ids[store] = id;
		public IEnumerator GetEnumerator() => ids.GetEnumerator();
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
		public T Configure<T>() => (T)(object)this;
		public void SetPublicKey(string key) { }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The product type and store IDs are ignored, and every product's store-specific ID
			// equals its own ID. Unity IAP takes the ID listed for the current store.
			products.all.Add(new Product(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener, products = builder.products };
			// This calls OnInitialized at once, before Initialize returns, and never calls
			// OnInitializeFailed. Unity IAP reports initialization later, asynchronously.
			listener.OnInitialized(store, store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		internal IStoreListener listener;
		public ProductCollection products { get; internal set; }

		// Unpaid, always.
		public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

		public T GetExtension<T>() => (T)(object)this;

		// Restores nothing.
		public void RestoreTransactions(Action<bool> callback) => callback(true);
	}
}
