/*
 * Extension helpers that parse a string as an int and fill a parent transform with one prefab copy
 * per list entry, each parented under it and given zero or unit local scale.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static void RefreshUIGrid(this Transform t)
    {

    }

    public static int ToInt(this string s)
    {
        // int.Parse throws on null, non-numeric or out-of-range text; "42" gives 42.
        return int.Parse(s);
    }

    public static void AddItemToGrid(this Transform trans, GameObject prefab, List<Item> items,bool isZero)
    {
        foreach (var item in items)
        {
            var obj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = trans;
            // When isZero is true, copies start at zero scale and stay invisible until something
            // scales them up.
            obj.transform.localScale =isZero? Vector3.zero: Vector3.one;
        }
    }

    public static void AddItemToGridSetPosition(this Transform trans, GameObject prefab, List<Item> items, bool isZero, float distance)
    {
        for(int i=0;i<items.Count;i+=1)
        {
            var item = items[i];
            var obj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = trans;
            // Copy i sits i*distance along the parent's local X axis, so a distance of 1.5 puts
            // the third copy (i=2) at x=3.
            obj.transform.localPosition = new Vector3(i * distance, 0, 0);
            obj.transform.localScale = isZero ? Vector3.zero : Vector3.one;
        }
    }

    public static void AddItemToGrid(this Transform trans, GameObject prefab, List<string> items)
    {
        foreach (var item in items)
        {
            var obj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = trans;
            obj.transform.localScale = Vector3.one;
        }
    }

}
