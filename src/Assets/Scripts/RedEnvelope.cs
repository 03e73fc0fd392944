using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// This script is for the red envelope popups that show up sometimes.

public class RedEnvelope : MonoBehaviour
{
    public GameObject Front;
    public GameObject Contents;
    public GameObject Back;
    public GameObject BackTop;
    public GameObject BackBottom;
    public GameObject SealFlap;
    public GameObject Confetti;
    public EnvelopeTypes EnvelopeType;

    private Sounds sounds;
    private ParticleSystem ConfettiParticleSystem;
    private Player player;
    private int remainingItems;

    System.Collections.IEnumerator FlipCoroutineVar;
    System.Collections.IEnumerator OpenCoroutineVar;
    System.Collections.IEnumerator CloseCoroutineVar;

    public enum EnvelopeTypes
    {
        Coins,
        Charms,
        Cards
    }

    // Initialize Variables
    void Start()
    {
        // Sounds and player must be found before FillEnvelope, which credits the player.
        sounds = GameObject.Find("Sounds").GetComponent<Sounds>();
        player = GameObject.Find("EventSystem").GetComponent<Player>();
        PrepConfetti();
        // Rewards are credited here, when the envelope spawns, not when it is opened.
        FillEnvelope();
        Enter();
        Back.SetActive(false);
        Front.SetActive(true);
        // Top buttons stay disabled until Close.
        player.SetTopButtonsInteractable(false);

        // Each coroutine is created once. Starting it again after it finishes does nothing, and
        // restarting a stopped one resumes it, so each sequence runs at most once per envelope.
        // Flip, Open and Close also need Start to have run first.
        FlipCoroutineVar = FlipCoroutine();
        OpenCoroutineVar = OpenCoroutine();
        CloseCoroutineVar = CloseCoroutine();
    }

    // Set up the confetti particle system object that we want to pop out of the inside of the envelope
    private void PrepConfetti() {
        // Detached so the confetti does not shake or move with the envelope; because of this,
        // CloseCoroutine must destroy it separately.
        Confetti.transform.SetParent(null);
        Confetti.transform.localScale = Vector3.one;
        Confetti.transform.localPosition = new Vector3(0, 0.5f, 3);
        ConfettiParticleSystem = Confetti.GetComponent<ParticleSystem>();
        ConfettiParticleSystem.Stop();
    }

    // Fill the envelope with the necessary items and other artistic objects.
    private void FillEnvelope() {
        int rewardCharmAmount = 0;
        int rewardCoinAmount = 0;

        // Create the Line of 3 Scratch Cards, And The Lucky Charm/Coin Sack Contents

        GameObject createdEnvelopeItem;
        RedEnvelopeItem createdEnvelopeItemScript;

        // Line of 3 Scratch cards:
        string[] popupEnvelopeResources = new string[]{
            "RedEnvelopeItems/redenvelopeitem_luckyclovers",
            "RedEnvelopeItems/redenvelopeitem_overthemoon",
            "RedEnvelopeItems/redenvelopeitem_bootycove",
            "RedEnvelopeItems/redenvelopeitem_golddigger",
            "RedEnvelopeItems/redenvelopeitem_luxuryclub",
            "RedEnvelopeItems/redenvelopeitem_hearts",
        };
        
        // Each pick is independent, so cards can repeat. i=0..2 gives rotations 10, 0, -10 and x
        // positions -100, 0, 100.
        for (int i = 0; i < 3; i++)
        {
            // Random.Range with ints excludes the maximum, so every index from 0 to Length-1 can
            // be chosen.
            createdEnvelopeItem = Instantiate(Resources.Load(popupEnvelopeResources[UnityEngine.Random.Range(0,popupEnvelopeResources.Length)], typeof(GameObject))) as GameObject;
            createdEnvelopeItem.transform.SetParent(Contents.transform);
            createdEnvelopeItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            createdEnvelopeItem.transform.localEulerAngles = new Vector3(0, 0, 10 - 10 * i);
            createdEnvelopeItem.transform.localPosition = new Vector3(-100 + 100 * i, 0, 0);
        }

        // The Cards type matches neither case, so it grants nothing beyond the three display
        // cards.
        switch(EnvelopeType) {
            case EnvelopeTypes.Charms:
            // The int range excludes the upper bound, so 70 to 119 charms.
            rewardCharmAmount = UnityEngine.Random.Range(70, 120);
            player.AddPlayerCharms(rewardCharmAmount);

            // Lucky Charms:
            createdEnvelopeItem = Instantiate(Resources.Load("RedEnvelopeItems/redenvelopeitem_luckycharms", typeof(GameObject))) as GameObject;
            createdEnvelopeItemScript = createdEnvelopeItem.GetComponent<RedEnvelopeItem>();
            // The item carries the amount so it can be passed on when the item is used.
            createdEnvelopeItemScript.numberOfCharms = rewardCharmAmount;
            createdEnvelopeItem.transform.SetParent(Contents.transform);
            createdEnvelopeItem.transform.localScale = Vector3.one;
            createdEnvelopeItem.transform.localEulerAngles = new Vector3(0, 0, 0);
            createdEnvelopeItem.transform.localPosition = new Vector3(0, -60, 0);
            break;

            case EnvelopeTypes.Coins:
            // 18000 to 29999 coins.
            rewardCoinAmount = UnityEngine.Random.Range(18000, 30000);
            player.AddPlayerCoins(rewardCoinAmount);
            
            // Coin Sack:
            createdEnvelopeItem = Instantiate(Resources.Load("RedEnvelopeItems/redenvelopeitem_luckycoins", typeof(GameObject))) as GameObject;
            createdEnvelopeItemScript = createdEnvelopeItem.GetComponent<RedEnvelopeItem>();
            createdEnvelopeItemScript.numberOfCoins = rewardCoinAmount;
            createdEnvelopeItem.transform.SetParent(Contents.transform);
            createdEnvelopeItem.transform.localScale = Vector3.one;
            createdEnvelopeItem.transform.localEulerAngles = new Vector3(0, 0, 0);
            createdEnvelopeItem.transform.localPosition = new Vector3(0, -60, 0);
            break;
    }
}

    // This function makes the envelope animate enter onto the screen.
    private void Enter() {
        // Tweens from these values back to the prefab's placement: shrinking from 1.3x scale and
        // rising from y -5 while tilting back.
        iTween.ScaleFrom(gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "z", 1.3f, "time", 2f));
        iTween.MoveFrom(gameObject, iTween.Hash("y", -5, "time", 2f));
        iTween.RotateFrom(gameObject, iTween.Hash("x", 30, "time", 2.1f));
    }


    // This function acts as a safe way to call FlipCoroutine(), the coroutine function that flips the envelope over
    public void Flip() {
        // Disables the front button so repeated taps cannot retrigger the flip.
        Front.GetComponent<Button>().interactable = false;
        StopCoroutine(FlipCoroutineVar);
        StartCoroutine(FlipCoroutineVar);
    }


    // This function acts as a safe way to call OpenCoroutine(), the coroutine function that opens the back of the envelope
    public void Open() {
        StopCoroutine(OpenCoroutineVar);
        StartCoroutine(OpenCoroutineVar);
    }

    // This function acts as a safe way to call CloseCoroutine(), the coroutine function that closes the envelope
    public void Close() {
        StopCoroutine(CloseCoroutineVar);
        StartCoroutine(CloseCoroutineVar);
        // Top buttons come back at once, not after the 1 s exit move.
        player.SetTopButtonsInteractable(true);
    }

    // This coroutine function flips the front of the envelope over to reveal the back
    IEnumerator FlipCoroutine() {
        sounds.PlayDrumrollSound();
        // Turns the front edge-on, then swaps to the back while it is invisible and turns the back
        // from 90 degrees into view.
        iTween.RotateTo(Front, iTween.Hash("y", 90, "time", 0.25f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.25f);
        Front.SetActive(false);
        Back.SetActive(true);
        iTween.RotateFrom(Back, iTween.Hash("y", 90, "time", 0.25f, "easetype", iTween.EaseType.easeOutCubic));
        yield return new WaitForSeconds(0.5f);
        // Opening always follows a flip, half a second after the back starts turning.
        Open();
    }

    // This coroutine function opens the back of the envelope to display the contents that were put inside
    IEnumerator OpenCoroutine() {
        iTween.ShakePosition(gameObject, iTween.Hash("x", 0.2f, "time", 4));
        // The shake lasts 4 s and covers the flap's 2.5 s lift, the 1.5 s pause and part of the
        // reveal.
        iTween.RotateTo(SealFlap, iTween.Hash("x", 90, "time", 2.5f, "easetype", iTween.EaseType.easeInCubic));
        yield return new WaitForSeconds(2.5f);
        // Reparenting at 90 degrees lets the flap fold down on the bottom half as it continues to
        // 180.
        SealFlap.transform.SetParent(BackBottom.transform);
        iTween.RotateTo(SealFlap, iTween.Hash("x", 180, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
        yield return new WaitForSeconds(1.5f);
        // Contents rise while the envelope drops, so the items clear the pocket.
        iTween.MoveTo(Contents, iTween.Hash("y", 1f, "time", 1));
        iTween.MoveTo(gameObject, iTween.Hash("y", -1f, "time", 1));
        iTween.MoveFrom(Confetti, iTween.Hash("y", 1, "time", 1));
        ConfettiParticleSystem.Play();
    }

    // This coroutine function closes the envelope and sends items inside to their desired next destinations
    IEnumerator CloseCoroutine() {
        ConfettiParticleSystem.Stop();
        // Confetti was detached in PrepConfetti, so destroying this object would not remove it.
        Destroy(Confetti);
        iTween.MoveTo(gameObject, iTween.Hash("y", -10, "time", 1));
        // Waits the full 1 s exit move before destroying the envelope.
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
