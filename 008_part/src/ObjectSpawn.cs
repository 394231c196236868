/*
 * Stores the local position, rotation and scale of each object in a group, and places pooled
 * objects at those transforms as children of this one. CreateObject starts a coroutine that takes
 * one object per stored position from SpawnManager's pool, one per frame. DestroySpawn gives them
 * back to the pool, also one per frame. GetObjectTransform, a context-menu command, records the
 * current children's transforms and then deletes the children. CreateObjectInEdit rebuilds the
 * children in the editor from the same data, and objRotation and objScale are indexed in step with
 * objPosition.
 */
using UnityEngine;
using System.Collections;

public class ObjectSpawn : MonoBehaviour
{
    public SpawnType type;
    public Vector3[] objPosition;
    public Quaternion[] objRotation;
    public Vector3[] objScale;
    public GameObject[] objects;

    public void CreateObject()
    {
        // Cleared first so DestroySpawn has nothing to return when there are no positions.
        objects = null;
        if (objPosition.Length > 0)
        {
            // One slot per position; a slot stays null when the pool returns nothing, so the array
            // can have gaps.
            objects = new GameObject[objPosition.Length];
            StartCoroutine("InitObject");
        }
    }

    IEnumerator InitObject()
    {
        GameObject obj;
        for (int i = 0; i < objPosition.Length; i++)
        {
            // The pool id is the enum value plus one, so a type with value 0 draws from pool 1.
            obj = SpawnManager.Instance.GetObjectFromPool((int)type + 1);
            if (obj != null)
            {
                obj.transform.parent = transform;
                obj.transform.localPosition = objPosition[i];
                obj.transform.localRotation = objRotation[i];
                if(objScale != null && objScale.Length > 0 && objScale[i] != null)
                {
                    obj.transform.localScale = objScale[i];
                }
                else
                {
                    obj.transform.localScale = Vector3.one;
                }
                objects[i] = obj;
                obj.SetActive(true);
            }
            // One object per frame: with 10 positions the last object appears about ten frames
            // after CreateObject.
            yield return 1;
        }
    }

    public void DestroySpawn()
    {
        if (SpawnManager.Instance != null && objects != null)
            StartCoroutine("DestroySpawnCoroutine");
    }

    IEnumerator DestroySpawnCoroutine()
    {
        // Entries left null by InitObject are handed to AddObjectToPool unchanged.
        for (int i = 0; i < objects.Length; i++)
        {
            SpawnManager.Instance.AddObjectToPool(objects[i]);
            yield return 1;
        }
    }

   [ContextMenu("GetObjectTransform")]
    public void GetObjectTransform()
    {
        // Children are read in index order, which becomes the order objects are later spawned in.
        int count = transform.childCount;
        if (count == 0)
            return;
        objPosition = new Vector3[count];
        objRotation = new Quaternion[count];
        objScale = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            objPosition[i] = transform.GetChild(i).localPosition;
            objRotation[i] = transform.GetChild(i).localRotation;
            objScale[i] = transform.GetChild(i).localScale;
        }
        // Always deletes index 0, since each DestroyImmediate shrinks childCount; this leaves no
        // children, so CreateObjectInEdit can run again.
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }

    public void CreateObjectInEdit()
    {
        // Returns early if children already exist, so a second call does not duplicate the layout.
        if (transform.childCount > 0)
            return;
        if (objPosition.Length > 0)
        {
            GameObject obj;
            for (int i = 0; i < objPosition.Length; i++)
            {
                // In the editor the object comes from GetSpawnObjectInEdit by type rather than
                // from the pool, and it is not stored in objects.
                obj = SpawnManager.Instance.GetSpawnObjectInEdit(type);
                obj.transform.parent = transform;
                obj.transform.localPosition = objPosition[i];
                obj.transform.localRotation = objRotation[i];
                if (objScale != null && objScale.Length > 0 && objScale[i] != null)
                {
                    obj.transform.localScale = objScale[i];
                }
                else
                {
                    obj.transform.localScale = Vector3.one;
                }
                obj.SetActive(true);
            }
        }
    }
}
