/*
 * Serializable named path holding an ordered list of iterations, empty until callers add them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Paths
{
    public int path_ID;
    public string path_Name;

    public List<Iterations> iteration_List = new List<Iterations>();

    public Paths(int pathID, string name)
    {
        path_ID = pathID;
        path_Name = name;
    }
}
