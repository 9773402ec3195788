/*
 * Shows one store product's details in a child Text and starts a purchase through IAPDemo1 when
 * the child Button is clicked. After the purchase callback runs, the text is refreshed from the
 * product it returns.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.UI;

public class BuyItem : MonoBehaviour
{
    public Text DescText;

    public Button BuyButton;

    public Product product;

    /// <summary>
    /// Overwrites any references set in the Inspector with the first Text and Button found on this
    /// object or its children.
    /// </summary>
    private void Awake()
    {
        DescText = this.GetComponentInChildren<Text>();
        BuyButton = this.GetComponentInChildren<Button>();
    }

    public void Init(Product product)
    {
        this.product = product;
        SetInfo();
        // Every call to Init adds one more listener, so calling Init twice makes one click start
        // two purchases.
        BuyButton.onClick.AddListener(() =>
        {
            IAPDemo1.Instance.DoIapPurchase(this.product, (bool state,string tip,Product target) =>
            {
                this.product = target;
                SetInfo();
            });
        });
    }

    void SetInfo()
    {
        DescText.text = product.definition.id + "      " + product.hasReceipt + "\n"
            + product.metadata.localizedTitle + "/" + product.metadata.localizedDescription + "/" + product.metadata.localizedPrice + "/" + product.metadata.localizedPriceString + "\n"
            + product.metadata.isoCurrencyCode + "\n"
            + product.transactionID + "\n"
            + product.receipt;
    }
}
