using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable pair of lists: Transforms in points and float values in radius.
/// </summary>
[System.Serializable]
public class Sector {

    public List<Transform> points;
    public List<float> radius;
}
