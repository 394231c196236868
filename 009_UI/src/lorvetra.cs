using DG.Tweening;
using GameLibrary;
using Spine.Unity;
using UILib;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has empty lifecycle methods and an empty Show.
/// </summary>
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
