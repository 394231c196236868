/*
 * A MonoBehaviour whose Start, Update and static Show all have empty bodies.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class lorvetra : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public static void Show()
    {
    }
}
