using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the player's coins, charms, experience, level and settings in PlayerPrefs and runs the
/// card screen. LoadCard builds a card with one scratch overlay per panel, Update follows the
/// pointer and the erase progress of those overlays, and CheckCard reveals the result, grants
/// experience and offers the next purchase.
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// The card instance now on screen. It is null before the first load and after FlickCardAway,
	/// and Update only handles scratching while it is set.
	/// </summary>
	public static GameObject ActiveCard;
	/// <summary>
	/// Scratch overlay instances created by LoadCard. The next LoadCard destroys them before
	/// building new ones.
	/// </summary>
	public static List<GameObject> ActivePanels;
	/// <summary>
	/// One EraseProgress per overlay, in creation order. LoadCard clears and refills it, and Update
	/// reads it on every frame with no pointer down.
	/// </summary>
	private static List<EraseProgress> ActiveEraseProgress;

	public static GameObject canvas;
	public static ScratchCardManager ScratchCardManager;
	public static Camera mainCamera;

	/// <summary>
	/// Length of the count-up animations in seconds. coinsIncrementTime also times the charm
	/// counter.
	/// </summary>
	private float coinsIncrementTime = 0.3f;
	private float expIncrementTime = 0.3f;

	// Wallet Values
	private int coins = 0;
	/// <summary>
	/// Endpoints that CountUpCoins lerps between; targetCoins is set by UpdateCoinCount just before
	/// the coroutine starts.
	/// </summary>
	private int startCoins;
	private int targetCoins;

	private int charms;
	private int startCharms = 0;
	private int targetCharms = 0;

	// Ad Values
	private int cardsSinceAd = 0;

	// Sub script values
	private bool isLucky = false;

	// Level and Experience Values
	private int level;
	/// <summary>
	/// Experience bounds of the current level, set by InitializeExpBar. CountUpExp maps exp onto
	/// 0..1 between them.
	/// </summary>
	private int levelStartExp;
	private int levelUpExp;
	/// <summary>
	/// Set by LevelUp and consumed by CountUpExp, which then empties the bar and recomputes the
	/// level bounds.
	/// </summary>
	private bool levelUp = false;
	private int exp = 0;

	private float startExpBar;
	private float targetExpBar;

	RectTransform ActiveCardRect;

	// SFX Values
	public Sounds sounds;
	/// <summary>
	/// isScratching is true while the pointer is held over the card and drives the scratch sound.
	/// isChecked blocks the automatic CheckCard until LoadCard clears it, so each card is checked
	/// once.
	/// </summary>
	private bool isScratching = false;
	private bool isScratched = false;
	private bool isChecked = true;

	// Popup Message
	public GameObject Popup;
	public GameObject PreviewCardPopup;
	public LevelUpPopup levelUpPopup;
	public GameObject PopupMask;

	// Commentary
	public GameObject ShortMessage;
	public Text ShortMessageText;

	// Shop Objects
	public GameObject BuyCardButton;
	public GameObject BuyLuckyCardButton;
	public GameObject CheckCardButton;
	public GameObject MoreCardsButton;

	// FX
	public GameObject Confetti;
	public GameObject Lucky;

	// Top Bar
	public GameObject Bottom;
	public GameObject TopBar;
	public Text CoinCountText;
	public Text CharmCountText;

	// Level Objects
	public Text LevelText;
	public Image ProgressBarImage;
	public CoinsNotification coinsNotification;

	// Player Settings
	private int SettingScratchingSounds;
	private int SettingMusic;
	private int SettingScratchNearlyCompleteCards;

	/// <summary>
	/// Finds the camera and canvas by object name and stores them in the statics that Start and
	/// LoadCard use. Unity runs Awake before Start, so they are ready by then.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = 60;
		mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		ActivePanels = new List<GameObject>();
		isScratching = false;
		canvas = GameObject.Find("Canvas");
	}

	void Start()
	{
		ShortMessage.SetActive(false);
		Popup.SetActive(false);
		PreviewCardPopup.SetActive(false);
		levelUpPopup.gameObject.SetActive(false);
		PopupMask.SetActive(false);

		Confetti.SetActive(false);
		Lucky.SetActive(false);

		// Account for HomeDesign
		RectTransform topBarTransform = TopBar.GetComponent<RectTransform>();
		// The top bar is pushed down by the safe-area inset. With safeArea.yMin 40, offsetMin.y
		// becomes -120 and offsetMax.y becomes 40.
		topBarTransform.offsetMin = new Vector2(0, (-80 - Screen.safeArea.yMin));
		topBarTransform.offsetMax = new Vector2(0, Screen.safeArea.yMin);

		// Intialize List Used for Win Calculation
		ActiveEraseProgress = new List<EraseProgress>();

		// A missing key reads as 1, so only the first launch resets the wallet. ResetPlayer then
		// stores 0 so the reset does not run again.
		if(PlayerPrefs.GetInt("FirstTime", 1) == 1) {
			ResetPlayer();
		}
		// No card is loaded yet, so the automatic check is held off. CountUpCoins and
		// CountUpCharms parse the counter texts, so those texts must hold integers by this point.
		isChecked = true;
		ShowCardList();
		GetPlayerSettings();
		UpdateCoinCount();
		UpdateCharmCount();
		InitializeExpBar();
	}

	/// <summary>
	/// Writes the same starting values that the getters fall back to: 250 coins, 5 charms, level 1
	/// and 0 experience.
	/// </summary>
	void ResetPlayer() {
		PlayerPrefs.SetInt("PlayerCoins", 250);
		PlayerPrefs.SetInt("PlayerCharms", 5);
		PlayerPrefs.SetInt("PlayerExp", 0);
		PlayerPrefs.SetInt("PlayerLevel", 1);
		PlayerPrefs.SetInt("LastCollectedCoins", 0);
		PlayerPrefs.SetInt("FirstTime", 0);
		PlayerStats.ResetAllStats();
	}

	/// <summary>
	/// Caches the three settings. Update and LoadCard read the cached scratching-sound value
	/// instead of PlayerPrefs.
	/// </summary>
	void GetPlayerSettings() {
		SettingScratchingSounds = GetSettingScratchingSounds();
		SettingMusic = GetSettingMusic();
		SettingScratchNearlyCompleteCards = GetSettingScratchNearlyCompleteCards();
	}

	/// <summary>
	/// Each getter also refreshes its cached field. A missing key reads as 1, which means on.
	/// </summary>
	public int GetSettingScratchingSounds() {
		SettingScratchingSounds = PlayerPrefs.GetInt("SettingScratchingSounds", 1);
		return SettingScratchingSounds;
	}

	public int GetSettingMusic() {
		SettingMusic = PlayerPrefs.GetInt("SettingMusic", 1);
		return SettingMusic;
	}

	public int GetSettingScratchNearlyCompleteCards() {
		SettingScratchNearlyCompleteCards = PlayerPrefs.GetInt("SettingScratchNearlyCompleteCards", 1);
		return SettingScratchNearlyCompleteCards;
	}

	/// <summary>
	/// Setters write PlayerPrefs and the cache together, so Update sees the change on the next
	/// frame.
	/// </summary>
	public void SetSettingScratchingSounds(int setting) {
		PlayerPrefs.SetInt("SettingScratchingSounds", setting);
		SettingScratchingSounds = setting;
	}

	public void SetSettingMusic(int setting) {
		PlayerPrefs.SetInt("SettingMusic", setting);
		SettingMusic = setting;
	}

	public void SetSettingScratchNearlyCompleteCards(int setting) {
		PlayerPrefs.SetInt("SettingScratchNearlyCompleteCards", setting);
		SettingScratchNearlyCompleteCards = setting;
	}

	void Update()
	{
		// A touch or a held left mouse button counts as scratching. When both are present the
		// first touch wins.
		if(Input.touchCount > 0 || Input.GetMouseButton(0)) {
			if(ActiveCard != null) {
				Vector2 touch;
				if(Input.touchCount > 0) {
					touch = Input.GetTouch(0).position;
				}
				else {
					touch = (Vector2)Input.mousePosition;
				}
				// Position Lucky Cursor
				if(isLucky) {
					if(!Lucky.activeSelf) {
						Lucky.SetActive(true);
					}
					// z = 10 gives ScreenToWorldPoint a distance in front of the camera, so the
					// lucky cursor follows the finger on a plane in world space.
					Lucky.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(touch.x, touch.y, 10));
				}
				else if(Lucky.activeSelf) {
					Lucky.SetActive(false);
				}

				// Check First Touch
				if(RectTransformUtility.RectangleContainsScreenPoint(ActiveCardRect, touch, mainCamera)) {
					if(!isScratching) {
						isScratching = true;

						if(SettingScratchingSounds == 1) {
							sounds.PlayScratchSound();
						}
					}

					// Starts the clip again if it ended while scratching continues, so the sound
					// loops for as long as the pointer stays on the card.
					if(SettingScratchingSounds == 1 && !sounds.ScratchSoundIsPlaying()) {
						sounds.PlayScratchSound();
					}
				}
				else if(isScratching) {
					isScratching = false;
					sounds.StopScratchSound();
				}
			}
		}
		else {
			if(isScratching == true) {
				isScratching = false;
				sounds.StopScratchSound();
			}

			if(Lucky.activeSelf) {
				Lucky.SetActive(false);
			}

			// Check Percentage of all Panels and update
			if(GetSettingScratchNearlyCompleteCards() == 1 && ActiveEraseProgress.Count > 0) {
				isScratched = true;
				foreach(EraseProgress panel in ActiveEraseProgress) {
					if(panel.GetProgress() < 0.75f) {
						isScratched = false;
					}
				}
				if(isScratched && !isChecked) {
					CheckCard();
				}
			}
		}
	}

	public bool IsLucky() {
		return isLucky;
	}

	public void SetLucky(bool isLucky) {
		this.isLucky = isLucky;
	}

	public GameObject GetPopupMask() {
		return PopupMask;
	}

	/// <summary>
	/// Without a Cards object, it loads a new list from Resources and clears any card and its
	/// overlays. Otherwise it brings the existing list to the front and drops the mask. In both
	/// cases it hides the shop buttons and the level-up popup.
	/// </summary>
	public void ShowCardList() {
		if (GameObject.Find("Cards") == null) {
			GameObject Cards = Instantiate (Resources.Load ("Cards", typeof(GameObject))) as GameObject;
			Destroy (ActiveCard);
			ClearCommentary ();

			GameObject ScratchCards = GameObject.Find ("ScratchCards");
			foreach (Transform child in ScratchCards.transform) {
				GameObject.Destroy (child.gameObject);
			}
			// Instantiate names the copy with a "(Clone)" suffix, so the name is reset to let
			// GameObject.Find("Cards") locate it later.
			Cards.name = "Cards";

			// Add to Canvas
			Cards.transform.SetParent (canvas.transform);
			Cards.transform.localScale = Vector3.one;

			//Account for HomeDesign
			RectTransform cardsTransform = Cards.GetComponent<RectTransform>();
			cardsTransform.offsetMin = Vector2.zero;
			// The top edge uses the same -80 - yMin value as the top bar's lower offset.
			cardsTransform.offsetMax = new Vector2(0,(-80 - Screen.safeArea.yMin));
		} else {
			GameObject.Find("Cards").transform.SetAsLastSibling();
			PopupMask.SetActive(false);
		}

		HidePopupsIfExist();

		// Hide Shop Objects
		BuyCardButton.SetActive(false);
		BuyLuckyCardButton.SetActive(false);
		CheckCardButton.SetActive(false);
		MoreCardsButton.SetActive(false);

		levelUpPopup.gameObject.SetActive(false);
	}

	public void HidePopupsIfExist() {
		GameObject MoreCharmsPanel = GameObject.Find("MoreCharmsPanel");
		if(MoreCharmsPanel != null) {
			Destroy(MoreCharmsPanel);
		}
		GameObject MoreCoinsPanel = GameObject.Find("MoreCoinsPanel");
		if(MoreCoinsPanel != null) {
			Destroy(MoreCoinsPanel);
		}
	}

	/// <summary>
	/// singleUse cards are placed above everything and flicked away after the check. Other cards
	/// replace the card list and sit at sibling index 1. The rigged amounts go to the card design
	/// and to the first bonus panel.
	/// </summary>
	public void LoadCard(string cardResource, bool singleUse = false, int riggedCoins = 0, int riggedCharms = 0) {

		// Hide Shop Objects
		BuyCardButton.SetActive(false);
		BuyLuckyCardButton.SetActive(false);
		CheckCardButton.SetActive(true);
		MoreCardsButton.SetActive(false);
		PreviewCardPopup.SetActive(false);

		// The mask stays up when a popup is showing or the card is single use.
		if(!Popup.activeInHierarchy && !singleUse) {
			PopupMask.SetActive(false);
		}

		// Destroy Active Card
		if(ActiveCard != null) {
			Destroy(ActiveCard);
			ActiveCardRect = null;
		}

		// Both the ScratchCards children and the tracked panels are destroyed. Destroy is deferred
		// to the end of the frame, so the Find calls below still resolve.
		GameObject ScratchCards = GameObject.Find("ScratchCards");
		foreach (Transform child in ScratchCards.transform) {
			GameObject.Destroy(child.gameObject);
		}
		foreach(GameObject activePanel in ActivePanels) {
			Destroy(activePanel);
		}

		ClearCommentary();

		// Instantiate and set random Card
		ActiveCard = Instantiate(Resources.Load(cardResource, typeof(GameObject))) as GameObject;
		//Add to Canvas
		ActiveCard.transform.SetParent(canvas.transform);
		if(singleUse) {
			ActiveCard.transform.SetAsLastSibling();
		}
		else {
			Destroy(GameObject.Find("Cards"));
			ActiveCard.transform.SetSiblingIndex(1);
		}

		if(SettingScratchingSounds == 1) {
			sounds.PlayWooshSound();
		}

		ActiveCard.transform.localScale = Vector3.one;
		ActiveCard.transform.position = Vector3.zero;
		ActiveCardRect = ActiveCard.transform.Find("ScratchBackground").GetComponent<RectTransform>();
		FCScratchCardDesign activeCardDesign = ActiveCard.GetComponent<FCScratchCardDesign>();
		activeCardDesign.SetSingleUse(singleUse);
		activeCardDesign.SetRiggedCoins(riggedCoins);
		activeCardDesign.SetRiggedCharms(riggedCharms);
		BuyCardButton.transform.Find("Price").GetComponent<Text>().text = activeCardDesign.Price.ToString();
		// Listeners are removed first so repeated loads do not stack several purchases on one
		// click. The lambdas capture this card's resource and design.
		BuyCardButton.GetComponent<Button>().onClick.RemoveAllListeners();
		BuyCardButton.GetComponent<Button>().onClick.AddListener(() => {
			BuyCard(cardResource, activeCardDesign.Price);
		});
		// Integer division: a price of 25 costs 2 charms and a price of 5 costs 0.
		int charmsCost = activeCardDesign.Price/10;
		BuyLuckyCardButton.transform.Find("Price").GetComponent<Text>().text = charmsCost.ToString();
		BuyLuckyCardButton.GetComponent<Button>().onClick.RemoveAllListeners();
		BuyLuckyCardButton.GetComponent<Button>().onClick.AddListener(() => {
			BuyCard(cardResource, activeCardDesign.Price, true);
		});

		List<int> BasePrizeSplitAmongPanels = activeCardDesign.GetBasePrizeSplitAmongPanels();
		int cntr = 0;
		// Resets the state for the new card. Clearing isChecked arms the automatic check in
		// Update.
		isScratched = false;
		isChecked = false;
		ActiveEraseProgress.Clear();
		// One overlay per FCPanel. BasePrizeSplitAmongPanels is indexed by cntr, so it needs an
		// entry for each panel, in the order GetComponentsInChildren returns them.
		foreach(FCPanel panel in ActiveCard.GetComponentsInChildren<FCPanel>()) {
			GameObject currentCard = Resources.Load("ScratchCard", typeof(GameObject)) as GameObject;
			// The loaded asset is deactivated and configured before Instantiate. The copy
			// therefore starts inactive with its ScratchCardManager fields already set, and only
			// runs once it is activated below.
			currentCard.SetActive(false);

			panel.Fill(BasePrizeSplitAmongPanels[cntr]);

			ScratchCardManager scratchManager = currentCard.GetComponent<ScratchCardManager>();
			scratchManager.RenderType = ScratchCardManager.ScratchCardRenderType.CanvasRenderer;
			scratchManager.ImageCard = panel.gameObject;
			scratchManager.MainCamera = mainCamera;
			scratchManager.ScratchSurfaceSprite = panel.ScratchableImage;

			GameObject instantiatedScratchCard = Instantiate(currentCard);

			ActivePanels.Add(instantiatedScratchCard);

			instantiatedScratchCard.transform.SetParent(GameObject.Find("ScratchCards").transform);
			instantiatedScratchCard.transform.localScale = Vector3.one;
			instantiatedScratchCard.transform.position = Vector3.zero;
			instantiatedScratchCard.SetActive(true);
			ActiveEraseProgress.Add(instantiatedScratchCard.GetComponentInChildren<EraseProgress>());

			cntr++;
		}

		int panelNumber = 0;
		foreach(FCBonusPanel panel in ActiveCard.GetComponentsInChildren<FCBonusPanel>()) {
			GameObject currentCard = Resources.Load("ScratchCard", typeof(GameObject)) as GameObject;
			currentCard.SetActive(false);

			// Only the first bonus panel receives the rigged prize. For example, riggedCoins 50
			// and riggedCharms 0 calls SetPrize(50) on that panel only.
			if(panelNumber == 0) {
				if(riggedCoins > 0 || riggedCharms > 0) {
					if(riggedCoins > 0) {
						panel.SetPrize(riggedCoins);
					}
					if(riggedCharms > 0) {
						panel.SetPrizeCharms(riggedCharms);
					}
				}
			}

			panel.Fill();

			ScratchCardManager scratchManager = currentCard.GetComponent<ScratchCardManager>();
			scratchManager.RenderType = ScratchCardManager.ScratchCardRenderType.CanvasRenderer;
			scratchManager.ImageCard = panel.gameObject;
			scratchManager.MainCamera = mainCamera;
			scratchManager.ScratchSurfaceSprite = panel.ScratchableImage;

			GameObject instantiatedScratchCard = Instantiate(currentCard);

			ActivePanels.Add(instantiatedScratchCard);

			instantiatedScratchCard.transform.SetParent(GameObject.Find("ScratchCards").transform);
			instantiatedScratchCard.transform.localScale = Vector3.one;
			instantiatedScratchCard.transform.position = Vector3.zero;
			instantiatedScratchCard.SetActive(true);
			ActiveEraseProgress.Add(instantiatedScratchCard.GetComponentInChildren<EraseProgress>());

			panelNumber++;
		}

		// Moves the bottom bar last so it draws over the card and its overlays.
		Bottom.transform.SetAsLastSibling();

		// The prize reaches the stored wallet as soon as the card loads. The counter text only
		// changes when CheckCard calls UpdateCoinCount, so the win shows after the reveal.
		int prizeWon = activeCardDesign.GetPrize();
		AddPlayerCoins(prizeWon);
	}

	public void CheckCard() {
		FCScratchCardDesign activeCardDesign = ActiveCard.GetComponent<FCScratchCardDesign>();

		// Lucky cards give ten times the price in experience: a price of 20 gives 200 instead of
		// 20. AddPlayerExp may call LevelUp, which sets levelUp for the bar animation that
		// UpdateExpBar starts.
		if(isLucky) {
			AddPlayerExp(activeCardDesign.Price*10);
		}
		else {
			AddPlayerExp(activeCardDesign.Price);
		}
		UpdateExpBar();

		int prizeWon = activeCardDesign.GetPrize();
		// The share of the top prize sets the win sound and the fanfare threshold. A prize of 30
		// on a top prize of 300 gives 0.1, which is just enough for confetti.
		float percentage = (float)prizeWon / (float)activeCardDesign.GetTopPrize();

		FCPanel[] panels = ActiveCard.GetComponentsInChildren<FCPanel>();
		foreach(FCPanel panel in panels) {
			// Turns off the Image on each panel's own object once the card is revealed.
			panel.gameObject.GetComponent<Image>().enabled = false;
		}

		GeneratedSymbol[] symbols = ActiveCard.GetComponentsInChildren<GeneratedSymbol>();
		foreach(GeneratedSymbol symbol in symbols) {
			if(symbol.IsWinner) {
				symbol.Highlight();
			}
		}

		FCBonusPanel[] bonusPanels = ActiveCard.GetComponentsInChildren<FCBonusPanel>();
		foreach(FCBonusPanel bonusPanel in bonusPanels) {
			bonusPanel.gameObject.GetComponent<Image>().enabled = false;
		}

		if(prizeWon > 0) {
			if(SettingMusic == 1) {
				sounds.PlayWinSound(percentage);
			}

			if(percentage >= 0.1f)
				Fanfare();
		}

		// Rigged cards get a spelled-out message. Coins 50 and charms 2 give "You won 50 coins and
		// 2 charms!", and the charm counter refreshes only when charms are part of it.
		if(activeCardDesign.GetRiggedCharms() > 0 || activeCardDesign.GetRiggedCoins() > 0) {
			string comment = "You won ";
			if(activeCardDesign.GetRiggedCoins() > 0) {
				comment += activeCardDesign.GetRiggedCoins().ToString() + " coins";
			}
			if(activeCardDesign.GetRiggedCharms() > 0 && activeCardDesign.GetRiggedCoins() > 0) {
				comment += " and ";
			}
			if(activeCardDesign.GetRiggedCharms() > 0) {
				comment += activeCardDesign.GetRiggedCharms().ToString() + " charms";
				UpdateCharmCount();
			}
			comment += "!";
			Commentary(comment);
		}
		else {
			Commentary(prizeWon);
		}
		UpdateCoinCount();

		isChecked = true;
		CheckCardButton.SetActive(false);

		// Normal cards offer another purchase and unlock the top buttons. Single-use cards leave
		// through FlickCardAway instead.
		if(!activeCardDesign.GetSingleUse()) {
			BuyCardButton.SetActive(true);
			BuyLuckyCardButton.SetActive(true);
			MoreCardsButton.SetActive(true);
			SetTopButtonsInteractable(true);
		}
		else {
			StartCoroutine(FlickCardAway());
		}

		// cardsSinceAd is not stored, so it restarts at 0 each session. After an ad it is reset
		// and then incremented to 1, so the next ad needs 19 more checks.
		if(PlayerStats.GetStat("PlayerCardsScratched") > 100 && cardsSinceAd >= 20) {
			AdManager.showAd();
			cardsSinceAd = 0;
		}
		cardsSinceAd ++;
	}

	IEnumerator FlickCardAway() {

		// The move starts after 2 seconds and lasts 2, but the card is destroyed at 3 seconds,
		// halfway through the move.
		iTween.MoveTo(ActiveCard, iTween.Hash(
			"y", 10f,
			"time", 2f,
			"delay", 2f
		));

		yield return new WaitForSeconds(3);
		Destroy(ActiveCard);
		ClearCommentary();

		GameObject ScratchCards = GameObject.Find("ScratchCards");
		foreach (Transform child in ScratchCards.transform) {
			GameObject.Destroy(child.gameObject);
		}

		ActiveCard = null;

		GameObject RedEnvelope = GameObject.Find("RedEnvelope");
		// The envelope closes and the card list returns only when no RedEnvelopeItem remains.
		// Otherwise the envelope stays open for the next item.
		if(RedEnvelope != null && RedEnvelope.GetComponentsInChildren<RedEnvelopeItem>().Length == 0) {
			RedEnvelope.GetComponent<RedEnvelope>().Close();
			SetTopButtonsInteractable(true);
			ShowCardList();
		}
	}
  /// <summary>
  /// The wallet getters read PlayerPrefs on each call, with defaults that match ResetPlayer.
  /// </summary>
  public int GetPlayerCoins()
  {
    return PlayerPrefs.GetInt("PlayerCoins", 250);
  }

	public int GetPlayerLevel() {
		return PlayerPrefs.GetInt("PlayerLevel", 1);
	}

  public int GetPlayerCharms()
  {
    return PlayerPrefs.GetInt("PlayerCharms", 5);
  }

	/// <summary>
	/// The level is derived from the total stored experience, so a gain that spans several levels
	/// lands on the final one. The bonus coins are paid once, for that final level only.
	/// </summary>
	public int LevelUp() {
		exp = GetPlayerExp();
		level = FCLevels.getLevelFromExp(exp);
		LevelText.text = "Level " + level.ToString();
		AddPlayerCoins(FCLevels.getBonusLevelCoins(level));
		PlayerPrefs.SetInt("PlayerLevel", level);
		ClearCommentary();
		ShowLevelUpPopup();
		levelUp = true;
		UpdateCoinCount();

		if(SettingScratchingSounds == 1) {
			sounds.PlayLevelUpSound();
		}

		return level;
	}

	private void ShowLevelUpPopup() {
		levelUpPopup.gameObject.SetActive(true);
		levelUpPopup.transform.SetAsLastSibling();
		levelUpPopup.ShowLevelUpPopup(FCLevels.getBonusLevelCoins(level), hasNewCardsAtLevel(level));
	}

	private bool hasNewCardsAtLevel(int level) {
		return FCLevels.getNewCardsAvailableAtLevel(level).Length > 0;
	}

	public int GetPlayerExp()
	{
		return PlayerPrefs.GetInt("PlayerExp", 0);
	}

	/// <summary>
	/// Compares against the minimum for the cached level + 1. The cached level is kept current by
	/// InitializeExpBar, LevelUp and CollectCoins.
	/// </summary>
	public int AddPlayerExp(int points)
	{
		exp = GetPlayerExp();
		exp += points;
		PlayerPrefs.SetInt("PlayerExp", exp);
		if(exp >= FCLevels.getMinExp(level + 1)) {
			LevelUp();
		}
		return exp;
	}


	// Wallet Functions
	public int AddPlayerCoins(int count)
	{
		coins = GetPlayerCoins();
    coins += count;
    PlayerPrefs.SetInt("PlayerCoins", coins);
		return coins;
	}

	public int SubtractPlayerCoins(int count)
	{
		coins = GetPlayerCoins();
		coins -= count;
		PlayerPrefs.SetInt("PlayerCoins", coins);
		return coins;
	}

  public int AddPlayerCharms(int count)
  {
    charms = GetPlayerCharms();
    charms += count;
    PlayerPrefs.SetInt("PlayerCharms", charms);
    return charms;
  }

  public int SubtractPlayerCharms(int count)
  {
		charms = GetPlayerCharms();
    charms -= count;
    PlayerPrefs.SetInt("PlayerCharms", charms);
    return charms;
  }

	public int CollectCoins()
	{
		int secondsBetweenCollection = 3600;
		int maximumRefills = 3;
		int lastCollectedTime = PlayerPrefs.GetInt("LastCollectedCoins", 0);
		// Elapsed time is split into whole refills of 3600. An elapsed 7500 gives 2 refills with a
		// remainder of 300.
		int secondsSinceLastCollected = Epoch.Current() - lastCollectedTime;

		int refillsAvailable = secondsSinceLastCollected/secondsBetweenCollection;
		if(refillsAvailable > 0) {
			int secondsIntoCurrentRefill = secondsSinceLastCollected%secondsBetweenCollection;

			exp = GetPlayerExp();
	    level = FCLevels.getLevelFromExp(exp);
			int refillBonus = 0;
			// At 3 or more refills, the payout is capped at 3 and the timer restarts from now, so
			// extra time is lost. Below that, the stored time is moved back by the remainder, so
			// the partial refill carries over.
			if(refillsAvailable >= maximumRefills) {
				refillBonus = FCLevels.getBonusRefillCoins(level) * maximumRefills;
				PlayerPrefs.SetInt("LastCollectedCoins", Epoch.Current());
			}
			else {
				refillBonus = FCLevels.getBonusRefillCoins(level) * refillsAvailable;
				PlayerPrefs.SetInt("LastCollectedCoins", Epoch.Current() - secondsIntoCurrentRefill);
			}

			AddPlayerCoins(refillBonus);
			Commentary("Collected " + refillBonus + " coins");
			UpdateCoinCount();
			GameObject bonusCoinsPanelObject = GameObject.Find("bonus-coins-panel");
			if(bonusCoinsPanelObject != null){
				BonusCoinPanel bcp = bonusCoinsPanelObject.GetComponent<BonusCoinPanel>();
				if(bcp!=null){
					bcp.SetBonusCoinsLastCollected(PlayerPrefs.GetInt("LastCollectedCoins", 0));
				}
				else{
					Debug.LogError("BonusCoinPanel component of Bonus Coin Panel GameObject is null");
				}
			}
		}
		else {
			Commentary("No Coins to Collect");
		}
		coinsNotification.UpdateVisibility();
		// Returns the cached coins, which AddPlayerCoins updated if anything was collected.
		return coins;
	}

	/// <summary>
	/// Locks the top add buttons while a bought card is in play. CheckCard and FlickCardAway unlock
	/// them again.
	/// </summary>
	public void SetTopButtonsInteractable(bool interactable) {
		Transform TopBarT = TopBar.transform;

		if (TopBarT == null) {
			Debug.LogError("Error: Top Bar couldn't be found.");
			return;
		}

		GameObject topCoinsButton = TopBarT.Find("CoinsAddButton").gameObject;
		GameObject topCharmsButton = TopBarT.Find("CharmsAddButton").gameObject;

		if (topCoinsButton == null || topCharmsButton == null) {
			Debug.LogError("Error: Charms or Coin Add Button couldn't be found.");
			return;
		}

		Button topCoinsButtonComponent = topCoinsButton.GetComponent<Button>();
		topCoinsButtonComponent.interactable = interactable;
		Button topCharmsButtonComponent = topCharmsButton.GetComponent<Button>();
		topCharmsButtonComponent.interactable = interactable;
	}

	/// <summary>
	/// Compares against the cached coins field rather than PlayerPrefs. The order matters: subtract
	/// the price, refresh the displays, then load the card, which credits its prize, then record
	/// the stats.
	/// </summary>
	public void BuyCard(string cardResource, int price) {
		SetLucky(false);

		// coin transaction
		if(coins >= price)
		{
			SubtractPlayerCoins(price);
			UpdateExpBar();
			UpdateCoinCount();
			LoadCard(cardResource);

			// Stats
			PlayerStats.IncrementStat("PlayerCardsScratched");
			PlayerStats.IncrementStat("PlayerCoinsSpent", price);

			SetTopButtonsInteractable(false);
		}
		else {
			Commentary("Not Enough Coins");
		}
	}

	/// <summary>
	/// A lucky purchase costs price/10 charms, so a price of 50 costs 5. isLucky is set before
	/// LoadCard so the cursor and the tenfold experience apply to this card.
	/// </summary>
	public void BuyCard(string cardResource, int price, bool lucky) {
		if(!lucky) {
			SetLucky(false);
			BuyCard(cardResource, price);
		}
		else {
			int charmsCost = price/10;
			// charm transaction
			if(charms >= charmsCost) {
				SetLucky(true);
				SubtractPlayerCharms(charmsCost);

				// Stats
				PlayerStats.IncrementStat("PlayerLuckyCardsScratched");
				PlayerStats.IncrementStat("PlayerCharmsSpent", charmsCost);

				UpdateCharmCount();
				UpdateExpBar();

				LoadCard(cardResource);

				SetTopButtonsInteractable(false);
			}
			else {
				Commentary("Not Enough Charms");
			}
		}
	}

	IEnumerator CountUpExp() {

		// With levelStartExp 100, levelUpExp 300 and exp 250, the target is 0.75. It is capped at
		// 1 so a level-up fills the bar before the reset.
		targetExpBar = (float)(exp - levelStartExp) / (float)(levelUpExp - levelStartExp);
		if(targetExpBar > 1) {
			targetExpBar = 1;
		}

		startExpBar = ProgressBarImage.fillAmount;
		float time = 0.0f;

		while(time < expIncrementTime) {
			yield return null;
			time += Time.deltaTime;

			var factor = time / expIncrementTime;
			// factor can pass 1 on the last frame, but Mathf.Lerp clamps t, so the bar stops
			// exactly at the target.
			ProgressBarImage.fillAmount = Mathf.Lerp(startExpBar, targetExpBar, factor);
		}
		startExpBar = targetExpBar;

		// After a level-up, the bar is emptied and InitializeExpBar loads the new level's bounds.
		// That starts another CountUpExp toward the new fraction.
		if(levelUp == true) {
			levelUp = false;
			ProgressBarImage.fillAmount = 0;
			startExpBar = 0;
			InitializeExpBar();
		}
	}

	IEnumerator CountUpCoins() {

		// Starts from the number now displayed, so a new count-up continues from wherever an
		// earlier one had reached. The text must parse as an integer.
		startCoins = Int32.Parse(CoinCountText.text);

		float time = 0.0f;

		while(time < coinsIncrementTime) {
			yield return null;
			time += Time.deltaTime;

			var factor = time / coinsIncrementTime;
			// The cast truncates each lerped value toward zero.
			CoinCountText.text = ((int)Mathf.Lerp(startCoins, targetCoins, factor)).ToString();
		}
		startCoins = coins;
	}

	public void UpdateCoinCount() {
		coins = GetPlayerCoins();
		targetCoins = coins;
		StartCoroutine(CountUpCoins());
	}

	IEnumerator CountUpCharms() {

		startCharms = Int32.Parse(CharmCountText.text);

		float time = 0.0f;

		while(time < coinsIncrementTime) {
			yield return null;
			time += Time.deltaTime;

			var factor = time / coinsIncrementTime;
			CharmCountText.text = ((int)Mathf.Lerp(startCharms, targetCharms, factor)).ToString();
		}
		startCharms = charms;
	}

	public void UpdateCharmCount() {
		charms = GetPlayerCharms();
		targetCharms = charms;
		StartCoroutine(CountUpCharms());
	}


	/// <summary>
	/// Sets the level and its experience bounds. CountUpExp needs these before it can work out a
	/// fraction.
	/// </summary>
	private void InitializeExpBar()
	{
		exp = GetPlayerExp();
		level = FCLevels.getLevelFromExp(exp);

		levelStartExp = FCLevels.getMinExp(level);
		levelUpExp = FCLevels.getMinExp(level+1);

		UpdateExpBar();
	}

	public void UpdateExpBar() {
		exp = GetPlayerExp();
		// Shows the cached level, which LevelUp or InitializeExpBar set.
		LevelText.text = "Level " + level.ToString();
		StartCoroutine(CountUpExp());
	}


	/// <summary>
	/// A prize of zero or less shows "Not this time."
	/// </summary>
	public void Commentary(int prize)
	{
		ShortMessage.SetActive(true);
		ShortMessage.transform.SetAsLastSibling();
		if(prize > 0)
		{
			ShortMessageText.text = "You won $" + prize;
		}
		else
		{
			ShortMessageText.text = "Not this time.";
		}
	}

	public void Commentary(string comment)
	{
		ShortMessage.SetActive(true);
		ShortMessage.transform.SetAsLastSibling();
		ShortMessageText.text = comment;
	}

	private void ShowPopup(string title, string description, string button) {
		// Lock buttons / background interaction
		PopupMask.SetActive(true);
		PopupMask.transform.SetAsLastSibling();
		Popup.GetComponent<Popup>().ShowPopup(title, description, button);
	}

	public void ShowCardPreview(PurchasableTicket card) {
		PopupMask.SetActive(true);
		PopupMask.transform.SetAsLastSibling();
		PreviewCardPopup.GetComponent<PreviewPopup>().ShowCardPreview(card);
	}

	private void ClearCommentary()
	{
		ShortMessage.SetActive(false);
	}

	public void Fanfare() {
		// The string form of StopCoroutine only stops coroutines started by name, so StopFanfare
		// is started by name too. A second win cancels the pending stop and restarts the timer.
		StopCoroutine("StopFanfare");
		Confetti.SetActive(true);
		Confetti.GetComponent<ParticleSystem>().Play();
		StartCoroutine("StopFanfare");
	}

	/// <summary>
	/// Emission stops after 8 seconds. The object stays active 3 more seconds so the remaining
	/// particles can fade out.
	/// </summary>
	IEnumerator StopFanfare() {
		yield return new WaitForSeconds(8);
		Confetti.GetComponent<ParticleSystem>().Stop();
		yield return new WaitForSeconds(3);
		Confetti.SetActive(false);
	}
}
