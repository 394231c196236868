/*
 * Scrolls every bac object down by BacMoveSpeed units per second, and once one reaches
 * YPositionForMoveTop, places it 495 above the previous array element (the last element for index
 * 0), so the pieces loop endlessly.
 */
using UnityEngine;
using DG.Tweening;

public class BacLoop : MonoBehaviour
{
    public float BacMoveSpeed = 1f;
    public float YPositionForMoveTop = -497;
    public GameObject[] bac = null;

    void Start()
    {

    }
    void Update()
    {
        for (int i = 0; i < bac.Length; i++)
        {
            bac[i].transform.Translate(new Vector3(0f, -BacMoveSpeed * Time.deltaTime, 0f), Space.Self);
            if (bac[i].transform.localPosition.y <= YPositionForMoveTop)
            {
                bac[i].transform.setLocalY(bac[(i + bac.Length - 1) % bac.Length].transform.localPosition.y + 495);
            }
        }
    }
}
