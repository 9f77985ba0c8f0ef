/*
 * Downloads numbered PNG house-ad images into the persistent data folder. Awake reads the server
 * directory and file prefix from RCPrefs. Start waits DelayLoad seconds and then, unless the
 * disable pref is nonzero, fetches ads 1 through the count one at a time. A cached file is kept
 * unless the stored and remote version numbers differ. Only a run with no fetch errors records the
 * remote version as current and sets the ad-available flag.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GT_HouseAdsDownloader : MonoBehaviour
{
	/// <summary>
	/// Any failed download sets this, which keeps the stored version unchanged so the next run
	/// forces a refresh again.
	/// </summary>
	bool _errorWhenUpdatingVersion = false;

    public float DelayLoad = 1.0f;

    const string serverDirectoryPref = "HouseAdsServerDirectory";
    public static string RemoteAdVersionPref = "HouseAdsRemoteVersion";
    public static string CurrentAdVersionPref = "HouseAdsCurrentVersion";
    public static string HouseAdCountPref = "HouseAdCount";
    public static string DisableHouseAdsPref = "DisableHouseAds";
    public static string HouseAdPrefix = "GT2_HouseAd_";

    string _serverDirectory ="http://houseads.example/gt2/";

	void Awake ()
    {
        UpdateServerDirectory();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(DelayLoad);
        if (RCPrefs.GetEncryptedInt(DisableHouseAdsPref) == 0)
        {
            StartCoroutine(UpdateRemoteAds());
        }
    }

    void OnEnable()
    {
    }

    void UpdateServerDirectory()
    {
        _serverDirectory = RCPrefs.GetEncryptedString(serverDirectoryPref, _serverDirectory);
        HouseAdPrefix = RCPrefs.GetEncryptedString("HouseAdPrefix", "GT2_HouseAd_");
    }

    IEnumerator UpdateRemoteAds()
    {

		bool forceVersionUpdate = ForceVersionUpdate();
		Debug.Log("MAKE SURE WE CHANGE THIS TO THE CORRECT NUMBER ON LAUNCH!!!!");
		// With the default prefix and count 4, the files are GT2_HouseAd_1 through GT2_HouseAd_4.
		int adCount = RCPrefs.GetEncryptedInt(HouseAdCountPref, 4);  
		
		_errorWhenUpdatingVersion = false;
		for (int i = 1; i <= adCount; i++)
		{
			// Downloads run one after another, because each fetch is awaited before the next one
			// starts.
			yield return FetchRemoteAd(HouseAdPrefix + i.ToString(), forceVersionUpdate);
		}

		if( _errorWhenUpdatingVersion == false )
		{
		    UpdateVersion();
		}
		yield return null;
    }
    
    IEnumerator FetchRemoteAd(string fileName, bool forceRefresh = false)
    {
        WWW www = null;

        bool useCached = false;
        string filePath = LocalFilePath(fileName);
        // A file already on disk is skipped unless forceRefresh is set, in which case it is
        // downloaded again and overwritten.
        if (File.Exists(filePath) && forceRefresh == false)
        {
            useCached = true;
        }

        if (useCached)
        {
            yield break;
        }
        else        
        {
            www = new WWW(RemoteFilePath(fileName));
            yield return www;
            if (www.error == null)
            {
                CacheFile(fileName, www.bytes);
            }
            else
            {
                Debug.Log("WWW ERROR: " + www.error);
                _errorWhenUpdatingVersion = true;
            }
        }

        yield return null;
    }

    static void CacheFile(string fileName, byte[] bytes)
    {
        string filePath = LocalFilePath(fileName);

        File.WriteAllBytes(filePath, bytes);
    }

    public static bool FileExists(string filePath)
    {
        if (File.Exists(filePath))
        {
            return true;
        }
        return false;
    }

    public static string LocalFilePath(string fileName)
    {
        // For "GT2_HouseAd_1" this gives persistentDataPath + "/GT2_HouseAd_1.png".
        return Application.persistentDataPath + "/" + fileName + ".png";
    }

    public string RemoteFilePath(string fileName)
    {
        return _serverDirectory + fileName + ".png";
    }
    
    public static bool ForceVersionUpdate()
    {
        int existingKeyVersion = RCPrefs.GetEncryptedInt(CurrentAdVersionPref, 0);
        int remoteKeyVersion = RCPrefs.GetEncryptedInt(RemoteAdVersionPref);

        // If the stored version is 3 and the remote version is 4, every ad is downloaded again,
        // even when it is already cached.
        if (existingKeyVersion != remoteKeyVersion)
        {
            return true;
        }
        return false;

    }

    public static void UpdateVersion()
    {
        RCPrefs.SetEncryptedInt(UIMenuController_HouseAds.AnyHouseAdAvailablePref, 1);
        int remoteKeyVersion = RCPrefs.GetEncryptedInt(RemoteAdVersionPref);
        RCPrefs.SetEncryptedInt(CurrentAdVersionPref, remoteKeyVersion);
    }
}
