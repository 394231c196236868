/*
 * Static helper taking an integer quality and returning a sprite name string; it returns null for
 * every input.
 */
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine;
using MissionSystem;
using UnityEngine.SceneManagement;

using DG.Tweening;





public class UISpriteTools
{
    public static string GetQualitySprite(int quality)
    {
        return null;
    }
}
