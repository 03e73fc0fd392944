using UnityEngine;

public class RedEnvelopeItem : MonoBehaviour {
    public string cardResource;
    public int numberOfCharms;
    public int numberOfCoins;
    public bool isLucky;
    Player player;
    
    // Initializes variables
    void Start() {
        player = GameObject.Find("EventSystem").GetComponent<Player>();
    }

    // Safe way to run LoadCardCoroutine() without Unity complaining 
    // that you're running a coroutine on an inactive gameObject
    public void LoadCard(string card)
    {
        // Runs on this component's own object, so destroying this item ends the coroutine.
        StartCoroutine(LoadCardCoroutine(card));
    }


    // This coroutine function moves the card to its closed position and loads the card in the script list
    public System.Collections.IEnumerator LoadCardCoroutine(string card)
    {
        // The card flies to (-5, 3) over 1 s before it is loaded.
        GameObject scratchCardsGO = GameObject.Find("ScratchCards");
        iTween.MoveTo(gameObject, iTween.Hash("x", -5, "y", 3, "time", 1));
        yield return new WaitForSeconds(1);
        scratchCardsGO.transform.SetAsLastSibling();
        // Lucky state is set before LoadCard so the load uses it.
        player.SetLucky(isLucky);
        // The coin and charm amounts stored on this item are passed with the card.
        player.LoadCard(card, true, numberOfCoins, numberOfCharms);
        Destroy(gameObject);
    }
}
