using UnityEngine;

public class PurchasableTicket : MonoBehaviour
{
    public string Name;
    /// <summary>
    /// Joined to "Cards/" to form the card's Resources path.
    /// </summary>
    public string MachineName;
    public string Description;
    public int Price;
    public int TopPrize;
    public string PreviewImage;
    /// <summary>
    /// Nothing shown reads this.
    /// </summary>
    public int MinimumLevel; // Level needed to purchase card. Currently not being used.
}
