/*
 * Each frame places every crossPart at its matching targetPosiTion scaled by disPercent times
 * disScale, so animating disPercent spreads the parts; SetColor tints all crosses freshColor or
 * normalColor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrossItem : MonoBehaviour
{
    public List<Transform> crossPart;

    public List<Image> crosses;

    public List<Vector3> targetPosiTion;

    public float disPercent = 0;

    public int disScale = 10;

    public Color freshColor = Color.red;

    public Color normalColor = Color.green;

    void Update()
    {
        for (int i = 0; i < crossPart.Count; i++)
        {
            // Example: target (1,0,0), disPercent 0.5 and disScale 10 give (5,0,0).
            crossPart[i].localPosition = targetPosiTion[i] * disPercent * disScale;
        }
    }

    public void SetColor(bool fresh)
    {
        for (int i = 0; i < crosses.Count; i++)
        {
            if (fresh)
                crosses[i].color = freshColor;
            else
                crosses[i].color = normalColor;
        }
    }
}
