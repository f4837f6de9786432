/*
 * Saves and restores the shared DataStorage instance as one binary file under the persistent data
 * path. Load reads that file or, if it is absent, starts a fresh DataStorage, and Save overwrites
 * the file.
 */
using UnityEngine;
using TMPro;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveLoadData : MonoBehaviour
{
    public static DataStorage current_Save;

    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/saved_game.vp"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/saved_game.vp", FileMode.Open, FileAccess.ReadWrite);

            // A payload that is not a DataStorage makes the as cast return null, and that null
            // becomes the instance.
            current_Save = bf.Deserialize(file) as DataStorage;
            DataStorage.instance = current_Save;
            file.Close();
        }
        else
        {
            DataStorage.instance = new DataStorage();
        }
    }

    public static void Save()
    {
        current_Save = DataStorage.instance;

        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/saved_game.vp");
        bf.Serialize(file, current_Save);
        file.Close();
    }
}
