/*
 * Holds level-map layout data and turns each line-segment child of lparent toward the next level
 * node. refreshLine walks consecutive pairs in levelNodesPos and sets the z rotation of child i's
 * "Sprite" to match the direction from node i to node i+1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelLevelPosition : MonoBehaviour
{
    public List<Vector2> levelNodesPos;
    public List<Vector2> specialPos;
    public List<Vector2> midleLinePos;
    public int Special_Length;
    public Transform lparent;
    public Transform specialParent;
    public GameObject star;
    public GameObject linePoint;
    public Transform lineParent;
    public List<GameObject> lines;
    public List<GameObject> levels;
    public List<GameObject> specialLevels;


    public void refreshLine()
    {

        for (int i = 0; i < lparent.childCount - 1; i++)
        {

            // Stops when the positions run out, so any extra children keep their current rotation.
            if (i >= levelNodesPos.Count - 1)
            {
                break;
            }

            Transform child = lparent.GetChild(i).Find("Sprite");
            float dis = Vector2.Distance(levelNodesPos[i], levelNodesPos[i + 1]);
            // Atan gives the slope angle in the range -90 to 90 degrees, and the cases below
            // account for the quadrant. Example: from (0,0) to (1,1), ang is 45 and rot is -135.
            float ang = Mathf.Atan((levelNodesPos[i + 1].y - levelNodesPos[i].y) /
                (levelNodesPos[i + 1].x - levelNodesPos[i].x));
            ang = ang / Mathf.PI * 180;
            float rot;
            if (levelNodesPos[i + 1].y >= levelNodesPos[i].y && levelNodesPos[i + 1].x > levelNodesPos[i].x)
            {
                rot = -(180 - ang);
            }
            else if (levelNodesPos[i + 1].y > levelNodesPos[i].y && levelNodesPos[i + 1].x < levelNodesPos[i].x)
            {
                rot = ang;
            }
            else if (levelNodesPos[i + 1].y < levelNodesPos[i].y && levelNodesPos[i + 1].x > levelNodesPos[i].x)
            {
                rot = 180 + ang;
            }
            else if (levelNodesPos[i + 1].y < levelNodesPos[i].y && levelNodesPos[i + 1].x < levelNodesPos[i].x)
            {
                rot = ang;
            }
            else
            {
                rot = -90;

            }
            child.localEulerAngles = new Vector3(0, 0, rot);
        }
    }
}
