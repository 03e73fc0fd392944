using UnityEngine;
using UnityEngine.Serialization;

// This script contains layout for feedback and scratching sounds that we play at different points in the app.
// It also has some logic for determining the best sounds to play at various points.

public class Sounds : MonoBehaviour {
    public AudioClip[] Scratching;
    public AudioClip Drumroll;
    public FCWinSound[] WinSounds;
    public AudioClip LevelUp;
    public AudioClip Woosh;
    public AudioClip Tada;

    // Game Objects
    private AudioSource feedbackAudioSource;
    private AudioSource scratchingAudioSource;

    // Initializes variables
    void Start() {
        feedbackAudioSource = transform.Find("FeedbackAudioSource").GetComponent<AudioSource>();
        scratchingAudioSource = transform.Find("ScratchingAudioSource").GetComponent<AudioSource>();
    }
    // FUNCTIONS

    public void PlayDrumrollSound() {
        // Drumroll, Woosh and Tada share the scratching source. They cut off a scratch sound, and
        // ScratchSoundIsPlaying reports them too.
        scratchingAudioSource.clip = Drumroll;
        scratchingAudioSource.Play();
    }

    // Pick a scratching sound from the array of types of scratching sounds and play it.
    public void PlayScratchSound() {
        // Scratching must hold at least one clip. The int range excludes the maximum, so any index
        // can play.
        scratchingAudioSource.clip = Scratching[UnityEngine.Random.Range(0, Scratching.Length)];
        scratchingAudioSource.Play();
    }

    public void StopScratchSound() {
        scratchingAudioSource.Stop();
    }

    public bool ScratchSoundIsPlaying() {
        return scratchingAudioSource.isPlaying;
    }

    // Take in a winProportion (e.g. 10 coins won / 5000 max actual amount coins 
    // finds closest Minimum Prize Proportion of sound to play
    public void PlayWinSound(float winProportion) {
        float bestProportion = 0f;
        AudioClip clipToPlay = new AudioClip();

        foreach (FCWinSound winSound in WinSounds) {
            // Picks the highest threshold not above winProportion. Thresholds 0, 0.1 and 0.5 with
            // a proportion of 0.3 choose 0.1. On equal thresholds the later entry wins.
            if (winProportion >= winSound.MinimumPrizeProportion && winSound.MinimumPrizeProportion >= bestProportion) {
                bestProportion = winSound.MinimumPrizeProportion;
                clipToPlay = winSound.Sound;
            }
        }
        
        feedbackAudioSource.clip = clipToPlay;
        // Win and level-up sounds use a separate source, so they can overlap scratching.
        feedbackAudioSource.Play();
    }

    public void PlayLevelUpSound() {
        feedbackAudioSource.clip = LevelUp;
        feedbackAudioSource.Play();
    }

    public void PlayWooshSound() {
        scratchingAudioSource.clip = Woosh;
        scratchingAudioSource.Play();
    }

    public bool FeedbackSoundIsPlaying() {
        return feedbackAudioSource.isPlaying;
    }

    public void PlayTadaSound() {
        scratchingAudioSource.clip = Tada;
        scratchingAudioSource.Play();
    }
}

[System.Serializable]
public class FCWinSound {
    public string Name;
    // If set to 0, will play small win sound.
    public float MinimumPrizeProportion;
    public AudioClip Sound;
}
