/*
 * Connects the scene to Unity IAP and turns purchases into in-game rewards. Start finds the Player
 * on the EventSystem object and starts store initialization with this object as the listener. The
 * store then hands back its controller and extensions through OnInitialized. OnPurchaseClicked
 * sends a product id to that controller, and the Success methods either credit coins or charms to
 * the Player or spawn a red envelope prefab.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PlayerIAPManager : MonoBehaviour, IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions; // The Apple/Google store specific version

    private Player player;

    // Use this for initialization
    void Start()
    {
        // The Player found here is shared by every Success method below.
        player = GameObject.Find("EventSystem").GetComponent<Player>();
        // Initialization finishes later: the result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()));
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;

        LogProducts();
    }



    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }


    /// <summary>
    /// Logs the event and returns Complete, which tells the store the purchase is finished; this
    /// method credits no reward itself.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("PURCHASE SUCCESS");
        Debug.Log(e);
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Needs OnInitialized to have run first, since controller is only assigned there.
    /// </summary>
    public void OnPurchaseClicked(string productId)
    {
        controller.InitiatePurchase(productId);
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
    }

    public void LogProducts()
    {
        Debug.Log(controller);
    }

    public void IAP5000CoinsSuccess()
    {
        player.AddPlayerCoins(5000);
        player.UpdateCoinCount();
        player.Commentary("5,000 coins added!");
    }

    public void IAP12000CoinsSuccess()
    {
        player.AddPlayerCoins(12000);
        player.UpdateCoinCount();
        player.Commentary("12,000 coins added!");
    }
    public void IAPMysteryCoinsSuccess()
    {
        // Uses the coin envelope prefab; the reward is not credited by this method.
        LoadRedEnvelope("RedEnvelopeCoins");
    }

    public void IAP20CharmsSuccess()
    {
        player.AddPlayerCharms(20);
        player.UpdateCharmCount();
    }
    public void IAP50CharmsSuccess()
    {
        player.AddPlayerCharms(50);
        player.UpdateCharmCount();
    }
    public void IAPMysteryCharmsSuccess()
    {
        LoadRedEnvelope("RedEnvelope");
    }

    public void IAPPurchaseSuccess(PurchaseEventArgs e)
    {
        Debug.Log(e.purchasedProduct);
    }
    
    /// <summary>
    /// Loads the named prefab from Resources and names the instance "RedEnvelope" whichever prefab
    /// was used. It then centres it at unit scale under Player.canvas and moves it to the last
    /// sibling so it draws above the canvas's other children.
    /// </summary>
    private void LoadRedEnvelope(string resourceName)
    {
        GameObject redEnvelope = Instantiate(Resources.Load(resourceName, typeof(GameObject))) as GameObject;
        redEnvelope.name = "RedEnvelope";

        // Set Up Red Envelope in the right place
        Transform redEnvelopeTransform = redEnvelope.transform;
        redEnvelopeTransform.SetParent(Player.canvas.transform);
        redEnvelopeTransform.localPosition = Vector3.zero;
        redEnvelopeTransform.localScale = Vector3.one;
        redEnvelopeTransform.SetAsLastSibling();
    }
}
