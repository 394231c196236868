using Config;
using UnityEngine.UI;
using GraphicsFileGS;
using LanguageLib;
using LitJson;
using UnityEngine.Rendering;
using IOSSDKLib;
using MessageSys;
using ServerDll;
using UnityEngine.EventSystems;
using UnityEngine;
using GameLibrary;
using GameCenter;
using PetSystem;
using RolePropertySystem;
using EggSystem;
using MissionSystem;
using UnityEngine.SceneManagement;

using DG.Tweening;
using Mission;

using VIPSystem;
using GiftCode;
using ParseAssetLib;
using CoreLib;
using EquipmentSystem;
using WeaponSystem;

using UIAssistTool;

using UILib;
using MaterialModule;
using AsyncParseLib;
using OpenEggSystem;


public class UISpriteTools
{
    /// <summary>
    /// Returns null for every quality, so callers must handle a null sprite name.
    /// </summary>
    public static string GetQualitySprite(int quality)
    {
        return null;
    }
}
