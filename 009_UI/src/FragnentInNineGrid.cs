/*
 * Tags a puzzle piece with the index used for its saved unlock flag.
 */
using UnityEngine;

public class FragnentInNineGrid : MonoBehaviour {

    public int index;
}
