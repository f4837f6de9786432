/*
 * Loads one language's texts from a JSON file under StreamingAssets into a key-to-text dictionary.
 * Other scripts reach that dictionary through the static instance that Awake sets.
 * LoadLocalizedText is a coroutine, so a caller starts it with StartCoroutine and reads
 * localizedText only after it ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    public Dictionary<string, string> localizedText = new Dictionary<string, string>(); // tekstovi ucitanog jezika

    private void Awake()
    {
        instance = this;
    }

    public IEnumerator LoadLocalizedText(string fileName) // ucitava json fajl izabranog jezika iz StreamingAssets
    {
        string filePath = Path.Combine(Application.streamingAssetsPath + "/", Constants.JSON_PATH + fileName);
        string dataAsJson;

        if (filePath.Contains("://") || filePath.Contains(":///"))
        {
            using UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            dataAsJson = www.downloadHandler.text;
        }
        else
        {
            dataAsJson = File.ReadAllText(filePath);
        }

        LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);
        // A fresh dictionary replaces the previous language's texts. Add throws on a key that
        // appears twice in the file, which leaves only the keys read before it.
        localizedText = new Dictionary<string, string>();
        for (int i = 0; i < loadedData.items.Length; i++)
        {
            localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
        }
    }
}

[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
