using UnityEngine;
using UnityEngine.UI;

// This class is for updating the settings UI to reflect current stored settings for player, and for providing
// methods to allow users to change the settings through UI interactions.

public class SettingsPanel : MonoBehaviour
{
    // GameObject variables
    private Player player;
    public Toggle ScratchingSoundsToggle;
    public Toggle MusicToggle;
    public Toggle ScratchNearlyCompleteCardsToggle;

    // Initializes variables
    void Start()
    {
        player = GameObject.Find("EventSystem").GetComponent<Player>();
        
        LoadPlayerSettings();
    }

    // A function to load player settings. These toggles are here. This is pretty self-explanatory.
    private void LoadPlayerSettings()
    {
        // Settings are stored as ints, and only 1 reads as on.
        ScratchingSoundsToggle.isOn = player.GetSettingScratchingSounds() == 1 ? true : false;
        // isOn is set before the listener is added, so loading does not write the settings back.
        ScratchingSoundsToggle.onValueChanged.AddListener(delegate { ScratchingSoundsToggleValueChanged(ScratchingSoundsToggle); });

        MusicToggle.isOn = player.GetSettingMusic() == 1 ? true : false;
        // Listeners are added once from Start; a second load would register a second handler.
        MusicToggle.onValueChanged.AddListener(delegate { MusicToggleValueChanged(MusicToggle); });

        ScratchNearlyCompleteCardsToggle.isOn = player.GetSettingScratchNearlyCompleteCards() == 1 ? true : false;
        ScratchNearlyCompleteCardsToggle.onValueChanged.AddListener(delegate { ScratchNearlyCompleteCardsToggleValueChanged(ScratchNearlyCompleteCardsToggle); });
    }

    // A few functions that update settings to reflect newly toggled values when the user decides to turn a setting on/off.
    private void ScratchingSoundsToggleValueChanged(Toggle toggle) {
        // Writes 1 for on and 0 for off, matching how LoadPlayerSettings reads it.
        player.SetSettingScratchingSounds(toggle.isOn ? 1 : 0);
    }

    private void MusicToggleValueChanged(Toggle toggle) {
        player.SetSettingMusic(toggle.isOn ? 1 : 0);
    }

    private void ScratchNearlyCompleteCardsToggleValueChanged(Toggle toggle) {
        player.SetSettingScratchNearlyCompleteCards(toggle.isOn ? 1 : 0);
    }
}
