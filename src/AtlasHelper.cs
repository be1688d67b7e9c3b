using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Loads sprite atlases late through SpriteAtlasManager.atlasRequested, picking the SD or HD
/// variant by the current quality setting.
/// </summary>
public class AtlasHelper : MonoBehaviour
{
	//This script provides an alternate method for getting SpriteAtlases by using the AtlasRequested event callback.
	//this enables us to change spriteatlas between sd and hd during execution, and also add more atlases to run as dlcs if we want.
	public enum SpriteResType { resSD, resHd, res4k };
	public SpriteResType currentResType = SpriteResType.resHd;

	private static bool	booted;

	public bool forceLowResMode;

	//the AtlasHelper instance for current execution
	public static AtlasHelper instance;

	bool playerConfigLoaded = false;
	private void Update()
	{
		if (playerConfigLoaded == false)
        {
			// Waits until player data is loaded so the saved quality can be read; only the active
			// instance does this, once.
			if (instance != null && instance == this && MadMulletCopTM.instance && MadMulletCopTM.instance.playerDataLoaded)
            {
				InitSetupAfterDataLoad();
			}
		}
	}

	void InitSetupAfterDataLoad()
    {
		playerConfigLoaded = true;

		int query = pan.PlayerPrefs.GetInt("SpriteResQuality", -1);
		// Platforms that need extra prefs read their own key, which overrides the shared one.
		if (pan.PlatformManager.CurrentPlatformNeedsExtraPlayerPrefs())
		{
			query = pan.PlayerPrefs.GetInt("SpriteResQuality_sdeck", -1);
		}
		// A negative value means nothing was saved, so quality is picked from system memory.
		if (query < 0)
		{
			LookForSuitedQuality();
		}
		else
		{
			SpriteResType newSetting = (SpriteResType)query;
			SetQuality(newSetting);
		}
		Debug.Log("Atlas quality set as " + currentResType.ToString());
	}

	/// <summary>
	/// Once any atlas is loaded its variant is fixed, so a quality change only takes effect after
	/// restarting.
	/// </summary>
	bool RestartNeeded()
	{ 
		return _atlases.Count > 0;
	}

	// key - atlas tag, value - SpriteAtlas ref
	private Dictionary<string, SpriteAtlas> _atlases;

	//this function is called when we want to change the current quality scale
	//returns if restart is needed. 
	public bool ChangeQuality(SpriteResType newSetting)
	{
		// The choice is saved even when a restart is needed, so it applies on next boot.
		pan.PlayerPrefs.SetInt("SpriteResQuality", (int)newSetting);
		if (pan.PlatformManager.CurrentPlatformNeedsExtraPlayerPrefs())
		{
			pan.PlayerPrefs.SetInt("SpriteResQuality_sdeck", (int)newSetting);
		}

		MadMulletCopTM.instance.FlagPrefsChange();

		if (RestartNeeded ())
		{
			//The resources folder for the changed quality level doesn't reside in memory yet. 
			//Changes aren't possible at this point! Needs restarting
			return true;
		}

		//we call this function to set the right sprite refs for all RequestSpriteAtlas instances in the current Scene
		SetQuality(newSetting);
		return false;
	}

	internal static bool UsesUltraRes()
	{
		GameDataHelper.IsDemo();
		return false;
	}

	internal int GetCurrentQualityIndex()
    {
		// After atlases are loaded the saved choice is reported, which may differ from the variant
		// in use; 666 marks an unset key.
		if (RestartNeeded ())
        {
			int query = pan.PlayerPrefs.GetInt("SpriteResQuality", 666);
			if (pan.PlatformManager.CurrentPlatformNeedsExtraPlayerPrefs())
			{
				query = pan.PlayerPrefs.GetInt("SpriteResQuality_sdeck", 666);
			}
			if (query == 666)
            {
                //not set
                query = (int)instance.currentResType;

                if (pan.PlatformManager.CurrentPlatformNeedsExtraPlayerPrefs())
                {
					pan.PlayerPrefs.SetInt("SpriteResQuality_sdeck", query);
				}
				else
				{
					pan.PlayerPrefs.SetInt("SpriteResQuality", query);
				}
			}
			return query;
		}
        return (int)instance.currentResType;
    }

	//starting the AtlasHelper
	void Boot()
	{
		// booted is static, so only the first AtlasHelper subscribes to the callback; later copies
		// disable themselves.
		if (booted)
		{
			//unenabling this object if we already have an existing instance
			if (instance != null && instance != this)
			{
				this.enabled = false;
			}
			return;
		}
		instance = this;

		// A quality is chosen at boot, before saved settings are readable; InitSetupAfterDataLoad
		// may override it later.
		LookForSuitedQuality();

		_atlases = new Dictionary<string, SpriteAtlas>();

		//subscribing to the AtlasRequested callback
		SpriteAtlasManager.atlasRequested += AtlasRequested;
		booted = true;
	}

	private void Awake()
	{
		Boot();
	}

	void LookForSuitedQuality()
	{
		//we get the SystemInfo. This is just an example. One should choose it's own quality requirements. 
		if (SystemInfo.systemMemorySize < 4000)
		{
			SetQuality(SpriteResType.resSD);
		}
		else
		if (SystemInfo.systemMemorySize <= 18000)
		{
			SetQuality(SpriteResType.resHd);
		}
		else
		{
			SetQuality(SpriteResType.resHd);
		}

		Debug.Log("----boot atlas helper. will use low res: " + IsLowResVer().ToString () + " system memory: " + SystemInfo.systemMemorySize);
	}

	//the function we use to set SD/HD/4k quality scale
	void SetQuality (SpriteResType newquality)
	{
		// UsesUltraRes always returns false here, so res4k always falls back to HD.
		if (UsesUltraRes() == false)
		{
			if (newquality == SpriteResType.res4k)
			{
				newquality = SpriteResType.resHd;
			}
		}
		this.currentResType = newquality;
	}

	//the callback
	private void AtlasRequested(string tag, System.Action<SpriteAtlas> callback)
	{
		Debug.Log("---- ATLAS REQUEST CALL: " + tag + " callback: " + callback);
		StartCoroutine(CoLoadAtlas (tag, callback));
	}

	internal static SpriteAtlas LoadAtlas(string tag)
	{
		// Loads synchronously and caches by tag; a null cached entry is retried, so a missing
		// atlas is looked up again next time.
		if (!instance._atlases.ContainsKey(tag) || instance._atlases[tag] == null)
		{
			//we get the name of the atlas depending on what quality level we are in
			string atlasBaseName = tag;
			if (instance.IsLowResVer() == SpriteResType.resSD)
            {
				// Tags are expected to contain "Master"; SD maps to "Variant3" and HD to
				// "Variant2", while res4k keeps the tag unchanged.
				atlasBaseName = atlasBaseName.Replace("Master", "Variant3");
			}
			else
			if (instance.IsLowResVer() == SpriteResType.resHd)
            {
				atlasBaseName = atlasBaseName.Replace("Master", "Variant2");
			}

			SpriteAtlas atlas = Resources.Load("atlas/" + atlasBaseName) as SpriteAtlas;

			if (!instance._atlases.ContainsKey(tag))
			{
				instance._atlases.Add(tag, atlas);
			}
			else
			{
				instance._atlases[tag] = atlas;
			}
		}
		return instance._atlases[tag];
	}

	private IEnumerator CoLoadAtlas(string tag, System.Action<SpriteAtlas> callback)
	{
		if (!_atlases.ContainsKey(tag) || _atlases[tag] == null)
		{
			//we get the name of the atlas depending on what quality level we are in
			string atlasBaseName = tag;
			if (IsLowResVer() == SpriteResType.resSD)
			{
				atlasBaseName = atlasBaseName.Replace("Master", "Variant3");
			}
			else
			if (IsLowResVer() == SpriteResType.resHd)
			{
				atlasBaseName = atlasBaseName.Replace("Master", "Variant2");
			}


			string path = "atlas/" + atlasBaseName;

			SpriteAtlas atlas  = Resources.Load(path) as SpriteAtlas;
			
			Debug.Log("-=ATLAS=- request for " + path + " atlas found: " + (atlas == null ? "false" : "true"));
			if (_atlases.ContainsKey(tag) == false)
			{
				_atlases.Add(tag, atlas);
			}
			else
			{
				_atlases[tag] = atlas;
			}
		}
		else
		{
			Debug.Log("-=ATLAS=- request for " + tag + " This atlas is on the list already. Is it null?: " + ((_atlases[tag] == null) ? "true" : "false") + " content: " + _atlases[tag]);
		}

		// The callback may get null if the atlas is not found under Resources/atlas.
		callback(_atlases[tag]);
		
		yield return null;
	}

	//the forceLowResMode exists so that we can create and atlas reference which always uses low res variant, 
	//for when we need smaller file sizes
	//Don't dare to use this unless you are absolutely sure what you are doing
	private SpriteResType IsLowResVer()
	{
		if (forceLowResMode)
		{
			return SpriteResType.resSD;
		}

		return currentResType;
	}

	/// <summary>
	/// UnRegister an Atlas reference with the AtlasHelper
	/// When we move to a scene where this atlas is not needed any more, we should unregister it. Then the Resources.UnloadUnusedAssets each scene 
	/// will actually unload the atlas, freeing up valuable memory.
	/// </summary>
	/// <param name="tag"></param>
	private void UnloadAtlas(string tag)
	{
		/// if we currently have the atlas we want to unload, unload it. 
		/// The Resources folder should always be cleaned up between scenes

		if (_atlases.ContainsKey(tag))
		{
			Resources.UnloadAsset(_atlases[tag]);
			_atlases.Remove(tag);
		}
	}

}

[System.Serializable]
public class AtlasLoadOperation 
{
	public SpriteAtlas atlas;
	bool success;
	public AtlasLoadOperation(SpriteAtlas atlas, bool success)
	{
		this.atlas = atlas;
		this.success = success;
	}
}
