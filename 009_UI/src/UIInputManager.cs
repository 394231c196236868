using UnityEngine;

/// <summary>
/// 菜单输入: the menu's input handling on the UIManager object (the back key and the like); the game
/// panel turns it off while a level runs.
/// </summary>
public class UIInputManager : MonoBehaviour
{
}
