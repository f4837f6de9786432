/*
 * Serializable step of a path: animation, background, character and character-state identifiers,
 * plus dialogue lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Iterations
{
    public int iteration_ID;
    public string animation_ID;
    public string background_ID;
    public int character_ID;
    public string character_State_ID;
    public List<string> dialogue_List;

    public Iterations(int iterID, string animID, string bgID, int charID, string statID)
    {
        // Each constructed instance starts with an empty, non-null dialogue list for callers to
        // fill.
        dialogue_List = new List<string>();

        //Store Values
        iteration_ID = iterID;
        animation_ID = animID;
        background_ID = bgID;
        character_ID = charID;
        character_State_ID = statID;
    }
}
