/*
 * Unity component with one public method, BeiliyaCG, whose body is empty.
 */
using UnityEngine;
using DG.Tweening;

public class BeiliyaCgClass : MonoBehaviour
{
    public void BeiliyaCG()
    {
    }
}
