using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataStorage {

    public static DataStorage instance;
    public int choosen_Episode = 1; // odabrana episode, ubacuje se tag kao info za file path u game scene
    public Language language; // jezik igre
    public bool sound_Settings = true; // settings
    public bool music_Settings = true;
    public bool new_Episode_To_Unlock; // ukoliko je zavrseno sa igrom (pitanjem), otkljucava se epizoda
    public bool first_Run = true; // prvo pokretanje - izbor jezika
    public int episode_To_Unlock; // otkljucana epizoda
    public string player_Name; // ime igraca
    public List<Episodes> episode_List; // lista sa svim podacima o epizodama, iz xml fajlova
    public DataStorage()
    {
        episode_List = new List<Episodes>();
    }
}
