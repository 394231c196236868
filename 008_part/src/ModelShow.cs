/*
 * Shows one object of Models at a time and cycles ID forward or back from buttons.
 */
using UnityEngine;

public class ModelShow : MonoBehaviour
{

    public GameObject[] Models;
    public int ID;
    void Start()
    {
        Show(ID);
    }
    public void PreBtn()
    {
        ID--;
        // Adding the length before the modulo wraps -1 around: with 3 models, ID 0 goes to 2.
        ID = (ID + Models.Length) % Models.Length;
        Show(ID);
    }
    public void NextBtn()
    {
        ID++;
        ID = (ID + Models.Length) % Models.Length;
        Show(ID);
    }
    void Show(int id)
    {
        if (id < Models.Length)
        {
            for (int i = 0; i < Models.Length; i++)
            {
                Models[i].SetActiveRecursively(i == id);
            }
        }
    }
}
