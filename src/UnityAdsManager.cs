/*
 * Sets up Unity Ads once, then each frame shows the targets objects only while an ad is ready.
 * Show plays an ad; a finished view adds one cash, saves, plays a sound and opens the reward
 * popup, which GetReward closes after updating the gem wallet.
 */
using UnityEngine;

public class UnityAdsManager : MonoBehaviour {
    public string androidID;
    public string iosID;
    public bool sandBox;
    public GameObject popupRewardGem;
    public GameObject[] targets;

    public AudioSource audio;
    public AudioClip sound;

    void Awake() {
        // Returns early when ads were already set up.
        if(UnityEngine.Advertisements.Advertisement.isInitialized) {
            Debug.Log("UnityAdsManager : " + UnityEngine.Advertisements.Advertisement.isInitialized);
            return;
        }

        // androidID and sandBox are passed to Initialize on every supported platform.
        if(UnityEngine.Advertisements.Advertisement.isSupported)
            UnityEngine.Advertisements.Advertisement.Initialize(androidID, sandBox);
        else
            Debug.Log("Platform not supported");
	}

    void Update() {
        if(UnityEngine.Advertisements.Advertisement.IsReady()) {
            OnButtonTargets(true);
        } else {
            OnButtonTargets(false);
        }
    }

    void OnButtonTargets(bool show) {
        for(int i=0 ; i<targets.Length ; i++) {
            targets[i].SetActive(show);
        }       
    }
	
    public void Show() {
        // Unity Ads Call.
        UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
        // Only Finished is handled, so skipped or failed views give nothing.
        options.resultCallback = (result) => {
            switch (result) {
                case UnityEngine.Advertisements.ShowResult.Finished :
                    DataManager.Instance.gameDataACT.cash += 1;
                    DataManager.Instance.SaveData();
                    audio.PlayOneShot(sound, DataManager.Instance.gameOption.volumeSFX);
                    popupRewardGem.SetActive(true);
                    break;
            }
        };

        // A null placement asks for the default one.
        UnityEngine.Advertisements.Advertisement.Show(null, options);
    }

    public void GetReward() {
        GetComponent<MainManager>().UpdateUserWallet(MainManager.WalletType.Gem);
        popupRewardGem.SetActive(false);
    }
}
