/*
 * Loading screen controller. It shows a fixed image for boot and tutorial targets, or a random
 * image and random tip for any other scene. After at least minLoadingTime it fills Photon's prefab
 * cache with the Episode1 monster folder when needed. It then loads the target scene, locally when
 * offline and through Photon when online.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SimpleLoader : MonoBehaviour 
{
	public UITexture loadingTexture;
	public UILocalize tip;
	
	public float minLoadingTime = 2.5f;
	
	private StringBuilder sb = new StringBuilder();
	
	private void Start()
	{
		string nextScene = Singleton<DataManager>.Instance.nextScene;
		
		if(nextScene == "BootMode")
		{
			// Boot and tutorial share the same image and hide the tip.
			loadingTexture.mainTexture = Resources.Load("loading/LoadScreen_0") as Texture;
			loadingTexture.MakePixelPerfect();
			tip.gameObject.SetActive(false);
			StartCoroutine("LoadScene", "GameMain");
		}
		else if(nextScene == "StartMode")
		{
			loadingTexture.mainTexture = Resources.Load("loading/LoadScreen_0") as Texture;
			loadingTexture.MakePixelPerfect();
			tip.gameObject.SetActive(false);
			StartCoroutine("LoadScene", "Tutorial");
		}
		else
		{
			sb.Append("loading/LoadScreen_");
			// Unity's int Random.Range excludes the maximum, so this picks image 1, 2 or 3.
			sb.Append(Random.Range(1, 4));
			loadingTexture.mainTexture = Resources.Load(sb.ToString()) as Texture;
			// Setting Length to 0 clears the shared builder for the tip key.
			sb.Length = 0;
			loadingTexture.MakePixelPerfect();
			
			sb.Append("LT_Tip_");
			// Picks tip keys LT_Tip_1 through LT_Tip_8.
			sb.Append(Random.Range(1, 9));
			tip.key = sb.ToString();
			sb.Length = 0;
			
			StartCoroutine("LoadScene", nextScene);
		}
	}
	
	private IEnumerator LoadScene(string scene)
	{
		yield return new WaitForSeconds(minLoadingTime);
		
		if(Singleton<DataManager>.Instance.startMode)
		{
			// Clearing first drops prefabs cached for an earlier stage before the Episode1
			// monsters are registered.
			PhotonNetwork.PrefabCache.Clear();
			PhotonNetwork.UsePrefabCache = true;
			RSC.LoadPhotonNetWork("Monster/Episode1");
		}
		else if (Singleton<DataManager>.Instance.selectStage.episode == 1)
		{
			PhotonNetwork.PrefabCache.Clear();
			PhotonNetwork.UsePrefabCache = true;
			RSC.LoadPhotonNetWork("Monster/Episode1");
		}
		
	    // Offline rooms load directly. Online, PhotonNetwork.LoadLevel is used instead.
	    if (PhotonNetwork.offlineMode == true)
	    {
	        Application.LoadLevelAsync(scene);
	    }
	    else
	    {
	        PhotonNetwork.LoadLevel(scene);
	    }
	}
}
