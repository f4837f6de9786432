/*
 * Serializable record of one decision, identified by three numbers set in the constructor, with
 * four lists that start empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Decisions
{
    public int decision_ID;
    public int path_ID;
    public int path_Iteration;
    public List<int> path_List = new List<int>();
    public List<string> headings_List_SR = new List<string>();
    public List<string> headings_List_EN = new List<string>();
    public List<int> iteration_List = new List<int>();
    /// <summary>
    /// Leaves the four lists empty for callers to fill.
    /// </summary>
    public Decisions(int decID, int pID, int iterID)
    {
        decision_ID = decID;
        path_ID = pID;
        path_Iteration = iterID;
    }
}
