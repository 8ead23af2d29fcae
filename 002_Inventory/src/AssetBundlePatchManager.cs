/*
 * Downloads one settings file per language and then every asset bundle named in a patch list, and
 * keeps the loaded bundles in memory so Load can serve objects by bundle name. StartDownload runs
 * the LoadPatchList coroutine. After a successful run, later calls report Already until
 * UnloadBundle clears the bundles and the disk cache. GetBundlePath picks a server root from the
 * launching zone, and that root builds the settings, patch list and bundle URLs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// 언어별 설정과 어셋번들을 다운로드하고 관리한다.
/// </summary>
public class AssetBundlePatchManager : MonoBehaviour
{
	private const string publicBundleRootUrl = "http://pubapps.publisher.example/Dozer/assetbundle"; 
	private const string innerBundleRootUrl = "http://203.0.113.96/~jenkins/Assetbundle";
	
	private const string alphaBundleRootUrl = "http://download-alpha.example/dist/DOZER/assetbundle";

    private const string realBundleRootUrl = "http://cdn.example/hsp/DOZER/assetbundle";

	// Where set, the whole bundle path (root and version) in place of the zone's, as for a local asset server.
	public static string BundlePath;

	public enum DownloadResult
	{
		Success,
		Fail,
		Already,
		TimeOut,
	}

	public delegate void OnFinishedDownload(DownloadResult result);
	public delegate void OnLoadingStep(float percentage, int currentIndex, int max);

	private static AssetBundlePatchManager instance = null; 
	/// <summary>
	/// Reuses a scene object named AssetBundlePatchManager or creates one, so the first access
	/// builds the manager; Awake then keeps it across scene loads.
	/// </summary>
	public static AssetBundlePatchManager Instance 
	{
		get 
		{
			if (instance == null) 
			{
				GameObject usabilityManager = GameObject.Find("AssetBundlePatchManager");

				if (usabilityManager == null) 
				{
					usabilityManager = new GameObject("AssetBundlePatchManager");
					instance = (AssetBundlePatchManager)usabilityManager.AddComponent(typeof(AssetBundlePatchManager));
				}
				else 
				{
					instance = usabilityManager.GetComponent<AssetBundlePatchManager>();
				}
			}
			
			return instance; 
		}
	}

	public int Version;

	private string assetPathFormat;
	private Dictionary<string, AssetBundle> assetBundleDic = new Dictionary<string, AssetBundle>();
	private PatchList patchList = null;
	/// <summary>
	/// Set only after a full successful download and cleared by UnloadBundle, so StartDownload
	/// skips work only while bundles are loaded.
	/// </summary>
	private bool previousAssetDownloaded = false;
	
	void Awake()
	{
		//Singleton Pattern DDOL
		DontDestroyOnLoad(this);

		OcDebug.LogDebug("AssetBundlePatchManager.Start");

		// The bundle URL format is fixed once here, so BundlePath must be set before this object
		// wakes to affect bundle URLs; the settings and patch list paths call GetBundlePath each
		// time.
		assetPathFormat = GetBundlePath() + "{0}(Android).unity3d";
		Caching.maximumAvailableDiskSpace = 1024*1024*1024;	// default 200M, limit 1G
	}

	public void StartDownload(OnFinishedDownload callback, OnLoadingStep stepCallback)
	{
		OcDebug.LogDebug("AssetBundlePatchManager.StartDownload : " + previousAssetDownloaded);

		// With bundles already loaded, the callback runs at once, inside this call, with Already,
		// and no coroutine starts.
		if(previousAssetDownloaded == true)
		{
			if(callback != null)
			{
				callback(DownloadResult.Already);
			}
		}
		else
		{
			StartCoroutine(LoadPatchList(callback, stepCallback));
		}
	}
	
	public GameObject LoadPrefab(string key, string path)
	{
		return Load<GameObject>(key, path);
	}

	/// <summary>
	/// Returns null both when no bundle has the key and when the bundle has no object of type T at
	/// path; the second case also unloads every bundle, so later loads fail until a new download.
	/// </summary>
	public T Load<T>(string key, string path) where T : UnityEngine.Object
	{
		if(assetBundleDic.ContainsKey(key) == false)
		{
            OcDebug.LogError("Not Find Assetbundle to " + key + ", " + path);
			return null;
		}
		
		T resource = assetBundleDic[key].Load(path, typeof(T)) as T;

		if(resource == null)
		{
            OcDebug.LogError("Can't Load Assetbundle to " + key + ", " + path);

            UnloadBundle();

			PopUpManager.ShowAssetBundleErrorPopup();
		}
		
		return resource;
	}

	/// <summary>
	/// Reports only Success or Fail, and ends by calling callback once after the downloaded flag is
	/// set.
	/// </summary>
	private IEnumerator LoadPatchList(OnFinishedDownload callback, OnLoadingStep stepCallback)
	{
		OcDebug.LogDebug("Start Download AssetBundle Url : " + GetBundlePath());

		DownloadResult result = DownloadResult.Success;

		if(result == DownloadResult.Success)
		{
			// Reads one Etc_ file per language, from Eng up to but not including enum value 4, and
			// hands each to AppEnvironment; the first failure stops the loop and skips the patch
			// list.
			for(OCLocalization.Language lang = OCLocalization.Language.Eng; (int)lang < 4; ++lang)
			{
				string etcPath = GetBundlePath() + string.Format("Setting/Etc_{0}.json", lang);

				OcDebug.LogDebug("Downloading = " + etcPath);

				using(WWW etcWWW = new WWW(etcPath))
				{	
					yield return etcWWW;

					if(string.IsNullOrEmpty(etcWWW.error))
					{
						try
						{
							EtcInfomation etc = JsonReader.Deserialize<EtcInfomation>(etcWWW.text);
							AppEnvironment.Instance.AddEtc(lang, etc);
						}
						catch(Exception e)
						{
							result = DownloadResult.Fail;
							Debug.LogWarning(string.Format("[{0}] : {1}", etcPath, e.ToString()));
							break;
						}
					}
					else
					{
						result = DownloadResult.Fail;
						OcDebug.LogError(string.Format("[{0}] : {1}", etcPath, etcWWW.error));
						break;
					}
				}
			}
		}

		string patchListPath = GetBundlePath() + "PatchList.json";

		OcDebug.LogDebug("Downloading = " + patchListPath);

		if(result == DownloadResult.Success)
		{
			using(WWW patchListAsset = new WWW(patchListPath))
			{
				yield return patchListAsset;

				if(string.IsNullOrEmpty(patchListAsset.error))
				{
					try
					{
						patchList = JsonReader.Deserialize<PatchList>(patchListAsset.text);
					}
					catch(Exception e)
					{
						patchList = null;
						Debug.LogWarning(string.Format("[{0}] : {1}", patchListPath, e.ToString()));
					}

					if(patchList != null)
					{
						Version = patchList.PatchVersion;

	                    DebugConsole.Log(string.Format("AssetBundle Version : {0}", patchList.PatchVersion));

						int indexOfDesc = 0;
						
						foreach(PatchAssetDesc desc in patchList.AssetDescs)
						{
							if(stepCallback != null)
							{
								// Reports 0.01 at the start of each bundle, with a 1-based index,
								// before any real progress value arrives.
								stepCallback(0.01f, ++indexOfDesc, patchList.AssetDescs.Count);
							}
						
							string assetPath = string.Format(assetPathFormat, desc.Url);
						
							OcDebug.LogDebug("Downloading = " + assetPath);
						
							// The cache version combines both numbers: PatchVersion 5 and entry
							// Version 12 give 5012, so raising either forces a fresh download
							// instead of the cached copy.
							WWW asset = WWW.LoadFromCacheOrDownload(assetPath, patchList.PatchVersion * 1000 + desc.Version);

							while(asset.isDone == false)
							{
								if(stepCallback != null)
								{
									stepCallback(asset.progress, indexOfDesc, patchList.AssetDescs.Count);
								}
								
								yield return null;
							}
							
							if(string.IsNullOrEmpty(asset.error) == true)
							{
								assetBundleDic[desc.Name] = asset.assetBundle;
							}
							else
							{
								result = DownloadResult.Fail;
								OcDebug.LogError(string.Format("[{0}] : {1}", assetPath, asset.error));
								// One failed bundle ends the loop; bundles loaded before it are
								// dropped below by UnloadBundle.
								break;
							}
						}
					}
					else
					{
						result = DownloadResult.Fail;
						OcDebug.LogError(string.Format("[{0}] : Unknow PatchList", patchListPath));
					}
				}
				else
				{
					result = DownloadResult.Fail;
					OcDebug.LogError("error:" + patchListAsset.error +" : "+ patchListPath);
				}
			}
		}

		if(result == DownloadResult.Fail)
		{
			previousAssetDownloaded = false;
			
			UnloadBundle();
		}
		else
		{
			previousAssetDownloaded = true;
		}

		if(callback != null)
		{
			callback(result);
		}
	}

	/// <summary>
	/// HSPAuto splits real from alpha, Stage uses the public root, and any other zone uses the
	/// inner one; the result ends with the external version and a slash unless BundlePath replaces
	/// it whole.
	/// </summary>
	public string GetBundlePath()
	{
		string bundleRootUrl = string.Empty;

		if(Prototype.Instance.GetDozerLaunchingZone() == Prototype.DozerLaunchingZone.HSPAuto)
		{
			if(LD_HSPController.Instance.IsRealLaunchingZone() == true)
			{
	            bundleRootUrl = realBundleRootUrl;
			}
			else
			{
	            bundleRootUrl = alphaBundleRootUrl;
			}
		}
		else if(Prototype.Instance.GetDozerLaunchingZone() == Prototype.DozerLaunchingZone.Stage)
		{
			bundleRootUrl = publicBundleRootUrl;
		}
		else
		{
			bundleRootUrl = innerBundleRootUrl;
		}

		return BundlePath ?? string.Format("{0}/{1}/", bundleRootUrl, AppVersion.ExternalVersion);
	}

	/// <summary>
	/// Unload(false) frees the bundle files but leaves already loaded objects. Sounds then stop,
	/// the table and flag reset, and the disk cache is cleared, so the next StartDownload fetches
	/// everything again.
	/// </summary>
	public void UnloadBundle()
	{
		foreach(var item in assetBundleDic)
		{
			if(item.Value != null)
			{
				item.Value.Unload(false);
				UnityEngine.Object.Destroy(item.Value);
			}
		}

		SoundDefine.AllStop();

		assetBundleDic.Clear();

		previousAssetDownloaded = false;

		Caching.CleanCache();
	}

	/// <summary>
	/// Entry read from PatchList.json: Name keys the loaded bundle, Url fills the bundle URL format
	/// and Version feeds the cache version.
	/// </summary>
	[Serializable]
	class PatchAssetDesc
	{
		public string Name = string.Empty;
		public string Url = string.Empty;
		public int Version = -1;
	}

	[Serializable]
	class PatchList
	{
		public int PatchVersion = -1;
		public List<PatchAssetDesc> AssetDescs = new List<PatchAssetDesc>();
	}
}
