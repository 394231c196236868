/*
 * Ends the start-up CG. CGEnd destroys the parent object, marks the CG as played, turns the music
 * down and opens the main panel. Pressing O also calls it.
 */
using DG.Tweening;
using UnityEngine;

public class UI_CGStart : MonoBehaviour
{
    void Update()
    {
        //这个函数用来绑定死后续调试功能。请不要轻意删掉。
        if (Input.GetKeyDown(KeyCode.O))
        {
            CGEnd();
        }
    }

    public void CGEnd()
    {
        // The parent is destroyed first; the remaining calls need LTUIInterface, MusicManager and
        // UIManager instances to exist.
        Destroy(this.transform.parent.gameObject);
        LTUIInterface.instance.IsCgStartPlay = true;
        HowinLog.Log("cgisplay");
        MusicManager.instance.TurnVolumeDown();
        UIManager.instance.ShowPanel(PanelNames.MainPanel, 0);

    }

    void ShowSevenDay()
    {

    }

}
