using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store: registers the shop's products with Unity IAP and buys them. In the IAP level
/// (IsExample) it also lists each product in a BuyItem row below its own object.
/// </summary>
public class IAPDemo1 : MonoBehaviour, IStoreListener
{
    public static IAPDemo1 Instance;

    public static bool IsExample;

    public IStoreController m_Controller;

    private Action<bool, string, Product> m_purchaseCallback;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Product ids are ItemTable.GetShopItem's keys ("shopN"), their store ids its values (id_b).
    /// </summary>
    public void Init()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var item in TableManager.GetInstance().itemTable.GetShopItem())
        {
            builder.AddProduct(item.Key, ProductType.NonConsumable, new IDs { { item.Value, GooglePlay.Name } });
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Calls back (true, transaction id, product) once paid, (false, reason, product) on failure.
    /// </summary>
    public void DoIapPurchase(Product product, Action<bool, string, Product> callback)
    {
        m_purchaseCallback = callback;
        m_Controller.InitiatePurchase(product);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        Debug.Log("IAP initialized: " + controller.products.all.Length + " products");
        if (!IsExample)
            return;
        foreach (Product product in controller.products.all)
        {
            GameObject row = Instantiate(Resources.Load("Prefab/UI/BuyItem")) as GameObject;
            row.transform.parent = transform;
            row.GetComponent<BuyItem>().Init(product);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP initialize failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        m_purchaseCallback(true, e.purchasedProduct.transactionID, e.purchasedProduct);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("IAP purchase failed: " + product.definition.id + " " + reason);
        m_purchaseCallback(false, reason.ToString(), product);
    }
}
