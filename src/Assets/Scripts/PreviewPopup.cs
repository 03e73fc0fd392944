/*
 * Shows a ticket preview popup filled from a PurchasableTicket and routes its two buy buttons to
 * the Player. Awake finds child Text, Button and Image components by path and the Player on the
 * EventSystem object, logging if some are missing. ShowCardPreview must run before a buy click. It
 * copies the ticket's text, prices and sprite into the UI, rebinds both buttons, and stores the
 * resource path and price that the buy handlers pass to Player.BuyCard.
 */
using UnityEngine;
using UnityEngine.UI;

// This class controls the big popup that allows a player to select and purchase tickets of a certain type.

public class PreviewPopup : MonoBehaviour {
    // GameObject Variables
    private Text TitleText;
    private Text DescriptionText;
    private Button NormalTicketBuyButton;
    private Button LuckyTicketBuyButton;
    private Text NormalTicketBuyButtonPriceText;
    private Text LuckyTicketBuyButtonPriceText;
    private Text TopPrizeText;
    private Image ImageSource;
    private FCBuyCardRequest BuyRequest;
    private Player player;
    /// <summary>
    /// Set by ShowCardPreview to "Cards/" plus the ticket's MachineName.
    /// </summary>
    private string cardResource;
    private int cardPrice;

    // Initializes variables. Nothing special.
    private void Awake() {
        TitleText = transform.Find("PreviewRight/PreviewCardPopupTitle").GetComponent<Text>();
        DescriptionText = transform.Find("PreviewRight/PreviewCardPopupDescription").GetComponent<Text>();
        // Takes the first Button found on that node or below it.
        NormalTicketBuyButton = transform.Find("PreviewRight/PreviewCardBuyButtons/NormalTicket").GetComponentInChildren<Button>();
        LuckyTicketBuyButton = transform.Find("PreviewRight/PreviewCardBuyButtons/LuckyTicket").GetComponentInChildren<Button>();
        TopPrizeText = transform.Find("PreviewCardTopPrizeValue").GetComponent<Text>();
        ImageSource = transform.Find("PreviewImage").GetComponent<Image>();
        player = GameObject.Find("EventSystem").GetComponent<Player>();

        // If either button is missing, both price texts stay null and the next check logs as well.
        if (NormalTicketBuyButton == null || LuckyTicketBuyButton == null) {
            Debug.Log("Normal Ticket Buy Button or Lucky Ticket Buy Button not found.");
        } else {
            NormalTicketBuyButtonPriceText = NormalTicketBuyButton.GetComponentInChildren<Text>();
            LuckyTicketBuyButtonPriceText = LuckyTicketBuyButton.GetComponentInChildren<Text>();
        }

        if (TitleText == null || TopPrizeText == null || DescriptionText == null 
            || NormalTicketBuyButtonPriceText == null || LuckyTicketBuyButtonPriceText == null) {
            Debug.Log("Some components of the popup preview not found.");
        }
    }

    // Shows the popup with given card text mapping inside the Preview Prefab's PreviewImplementation Gameobject variable.
    public void ShowCardPreview(PurchasableTicket card) {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        TitleText.text = card.Name;
        DescriptionText.text = card.Description;
        NormalTicketBuyButtonPriceText.text = card.Price.ToString();
        // "n0" adds group separators and drops decimals, e.g. 250000 shows as "$250,000" under an
        // English culture.
        TopPrizeText.text = "$" + card.TopPrize.ToString("n0");
        // The sprite is loaded from the Resources "Previews" folder by the ticket's PreviewImage
        // name.
        ImageSource.sprite = Resources.Load<Sprite>("Previews/" + card.PreviewImage);
        
        // Clearing first keeps repeated calls from stacking handlers, which would otherwise buy
        // more than once per click.
        NormalTicketBuyButton.onClick.RemoveAllListeners();
        NormalTicketBuyButton.onClick.AddListener(BuyNormalCard);

        LuckyTicketBuyButton.onClick.RemoveAllListeners();
        LuckyTicketBuyButton.onClick.AddListener(BuyLuckyCard);
        // Integer division sets this label, e.g. price 150 shows 15 and price 25 shows 2.
        LuckyTicketBuyButtonPriceText.text = (card.Price / 10).ToString();

        cardResource = "Cards/" + card.MachineName;
        cardPrice = card.Price;
    }

    private void BuyNormalCard()
    {
        player.BuyCard(cardResource, cardPrice);
    }

    private void BuyLuckyCard()
    {
        // Passes the full stored price with the extra true argument; any price change for this
        // call is made inside Player.BuyCard.
        player.BuyCard(cardResource, cardPrice, true);
    }
}
