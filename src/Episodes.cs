/*
 * Serializable state of one episode: its paths, its decisions, the chosen sub-path, a lock flag
 * and countdown fields. The constructor sets the initial lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Episodes
{
    public int episode_ID;
    public int episode_Version;
    public int episode_Path;
    public string choosen_Path;
    public bool episode_Locked;
    public DateTime countdown_Timer;
    public bool coutdown_Started;
    public int path_Iteration = 1;

    public List<Paths> path_List = new List<Paths>();
    public List<Decisions> decision_List = new List<Decisions>();

    public Episodes(int episodeID, int episodeVer)
    {
        episode_ID = episodeID;
        episode_Version = episodeVer;
        choosen_Path = Constants.SUBPATH_NONE;
        
        // Only episode 1 starts unlocked, and every other ID, including 0 or negative ones, starts
        // locked.
        if (episode_ID == 1)
        {
            episode_Locked = false;
        }
        else
        {
            episode_Locked = true;
        }
    }
}
