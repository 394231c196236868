using UnityEngine;

/// <summary>
/// 菜单输入: the menu's input component on the UIManager object; the game
/// panel turns it off while a level runs.
/// </summary>
public class UIInputManager : MonoBehaviour
{
}
