// Stand-in for the iTween animation plug-in: a tween lands on its end value at once.
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) => target.transform.localScale = scale;

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Vector3 amount = (Vector3)args["amount"];
        Vector3 angles = target.transform.localEulerAngles;
        target.transform.localEulerAngles = new Vector3(angles.x + amount.x * 360, angles.y + amount.y * 360, angles.z + amount.z * 360);
    }

    // The shake ends where it began.
    public static void ShakeScale(GameObject target, Vector3 amount, float time) { }
}
