// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers every purchase unpaid (failed);
// only a test's own call sets it to pay (FakeStore.Pays). IAPButton buys through it when its Button is tapped.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }
    public interface IPurchasingModule { }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class Product
    {
        public string id;
        public override string ToString() => id;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) => listener.OnInitialized(new FakeStore { listener = listener }, null);
    }

    public class FakeStore : IStoreController
    {
        public static bool Pays;
        internal IStoreListener listener;

        internal static bool Buy(string productId)
        {
            Debug.Log("Store: " + productId + (Pays ? " paid" : " unpaid"));
            return Pays;
        }

        public void InitiatePurchase(string productId)
        {
            var product = new Product { id = productId };
            if (Buy(productId)) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent onPurchaseComplete = new UnityEvent();
        public UnityEvent onPurchaseFailed = new UnityEvent();

        void Start() => GetComponent<Button>().onClick.AddListener(() => (FakeStore.Buy(productId) ? onPurchaseComplete : onPurchaseFailed).Invoke());
    }
}
