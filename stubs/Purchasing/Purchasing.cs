// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing stand-in with no store behind it: only
// what IAPDemo1 calls. Initialize builds the products and answers OnInitialized at once; a purchase
// answers unpaid (OnPurchaseFailed). Only a test's own call, TestStore.PayNextPurchase, makes the
// next purchase paid. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, Unknown }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IExtensionProvider { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedTitle = "";
		public string localizedDescription = "";
		public decimal localizedPrice;
		public string localizedPriceString = "";
		public string isoCurrencyCode = "";
	}

	public class Product
	{
		public ProductDefinition definition;
		/// <summary>
		/// Metadata stays empty with a zero price here; Unity IAP fills it from the store.
		/// </summary>
		public ProductMetadata metadata = new ProductMetadata();
		public string receipt;
		public string transactionID;
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
		public Product purchasedProduct { get; }
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	// A product's id in each store.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string p_store in stores) m_ids[p_store] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> m_products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule first) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The first store id given becomes storeSpecificId, whatever the store; Unity IAP uses
			// the id listed for the store in use.
			m_products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeIDs.Select(p => p.Value).FirstOrDefault() ?? id, type = type } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Extensions come as null here; Unity IAP passes a working IExtensionProvider.
			listener.OnInitialized(new StoreController(listener, builder.m_products.ToArray()), null);
		}
	}

	// The stand-in's own switch, for tests only: no start, setting or scene reaches it.
	public static class TestStore
	{
		internal static bool s_payNext;

		public static void PayNextPurchase() { s_payNext = true; }
	}

	class StoreController : IStoreController
	{
		readonly IStoreListener m_listener;

		public StoreController(IStoreListener listener, Product[] products)
		{
			m_listener = listener;
			this.products = new ProductCollection { all = products };
		}

		public ProductCollection products { get; }

		public void InitiatePurchase(Product product)
		{
			if (!TestStore.s_payNext)
			{
				m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			TestStore.s_payNext = false;
			product.transactionID = Guid.NewGuid().ToString("N");
			product.receipt = "{\"Store\":\"TestStore\",\"TransactionID\":\"" + product.transactionID + "\",\"ProductId\":\"" + product.definition.storeSpecificId + "\"}";
			// The result of ProcessPurchase is ignored, so Pending changes nothing here; in Unity
			// IAP it keeps the purchase open until ConfirmPendingPurchase.
			m_listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
