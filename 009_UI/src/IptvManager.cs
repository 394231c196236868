/*
 * Provides keyboard navigation over UI panels, as with a TV remote. Panels register through
 * InitButtons, which pushes them onto panelList; the last entry receives input, and outPanel pops
 * back to the previous one. Each frame, Update runs MainControl. MainControl keeps a valid
 * selected button index, moves one shared finger marker onto that button, and turns arrow and
 * confirm keys into calls on the panel's press and hold hooks or into moves between enabled
 * buttons by position. Nothing is registered unless DataController.IsIPTV is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class IptvManager : MonoBehaviour
{
  /// <summary>
  /// Assigned in Awake, so a later instance replaces an earlier one as Instance.
  /// </summary>
  public static IptvManager Instance;
  public Camera UICamera;
  /// <summary>
  /// Cloned once, on the first setFingerTip that has a valid selection; that single clone is
  /// reparented between panels.
  /// </summary>
  public GameObject fingerPrefab;
  /// <summary>
  /// Tolerance in panel-local units. Left and right only consider buttons within this vertical
  /// distance. Up and down only consider buttons more than this far above or below, so buttons
  /// slightly out of line still count as one row.
  /// </summary>
  public float yOffsetMax = 20f;

  /// <summary>
  /// Used as a stack: the last entry is the panel that gets input and decides whether the finger
  /// shows.
  /// </summary>
  public List<PanelInfo> panelList = new List<PanelInfo>();

  public List<PanelInfo> PanelList
  {
    get { return panelList; }
  }

  private void Awake()
  {
    Instance = this;
  }

  private IptvPanel CurrentPanel;
  /// <summary>
  /// Index into CurrentPanel.buttonList, or -1 when no enabled button was found.
  /// </summary>
  private int curButtonID;
  private GameObject finger;

  /// <summary>
  /// One flag per key, set on the first held frame and cleared on key up. Later held frames call
  /// the panel's hold hook instead of repeating the press.
  /// </summary>
  private bool isConfirmTouched = false;
  private bool isCancelTouched = false;
  private bool isLeftTouched = false;
  private bool isRightTouched = false;
  private bool isUpTouched = false;
  private bool isDownTouched = false;
  public void InitButtons(IptvPanel panel, bool showFinger = true)
  {
    if (DataController.IsIPTV == false) return;

    // A panel whose name matches an already registered one is ignored, so enabling it again
    // neither pushes a duplicate nor makes it current again.
    for (int i = 0; i < panelList.Count; i++)
    {
      if (panelList[i].CurrentPanel.name.CompareTo(panel.name) == 0)
      {
        return;
      }
    }

    PanelInfo mapPanel = new PanelInfo();
    mapPanel.CurrentPanel = panel;
    mapPanel.IsShowFinger = showFinger;
    panelList.Add(mapPanel);

    CurrentPanel = panel;

    // The container is created once per panel with an identity local transform, so a point in the
    // panel's local space is the same point in the container's space. setFingerTip relies on this.
    if (CurrentPanel.fingerContainer == null)
    {
      CurrentPanel.fingerContainer = new GameObject("FingerContainer");
      CurrentPanel.fingerContainer.transform.parent = CurrentPanel.transform;
      CurrentPanel.fingerContainer.transform.localPosition = Vector3.zero;
      CurrentPanel.fingerContainer.transform.localRotation = Quaternion.identity;
      CurrentPanel.fingerContainer.transform.localScale = Vector3.one;
      CurrentPanel.fingerContainer.SetActive(true);
    }
    
    RefreshButtonID();
    if (showFinger) setFingerTip();
    else HideFingerTip();
  }

  public void RefreshButtonID()
  {
    if (CurrentPanel == null) return;

    // The index stays -1 when neither the default index nor any listed button passes
    // CheckButtonEnable; callers check for >= 0 before using it.
    curButtonID = -1;

    // The panel's default button wins when it is enabled; otherwise the first enabled button in
    // list order is chosen.
    if (CurrentPanel.CheckButtonEnable(CurrentPanel.defaultButtonIndex))
    {
      curButtonID = CurrentPanel.defaultButtonIndex;
    }
    else
    {
      for (int i = 0; i < CurrentPanel.buttonList.Count; i++)
      {
        if (CurrentPanel.CheckButtonEnable(i))
        {
          curButtonID = i;
          break;
        }
      }
    }
  }

  public void outPanel(IptvPanel pe)
  {
    // Removes only the first entry holding this exact panel instance, compared by reference, not
    // by name.
    for (int i = 0; i < panelList.Count; i++)
    {
      if (panelList[i].CurrentPanel == pe)
      {
        panelList.Remove(panelList[i]);
        break;
      }
    }

    // The shared finger is moved out from under the closing panel and hidden, so it is no longer a
    // child of that panel.
    if (finger != null)
    {
      finger.transform.parent = CurrentPanel.transform.parent;
      finger.SetActive(false);
    }

    // The previous panel becomes current again and its selection restarts from its default button.
    // The finger reappears only if that entry asked for it.
    if (panelList.Count > 0)
    {
      CurrentPanel = panelList[panelList.Count - 1].CurrentPanel;
      RefreshButtonID();
      if (panelList[panelList.Count - 1].IsShowFinger)
      {
        ReSetFingerTip();
      }
    }
  }

  public void ReSetFingerTip()
  {
    // Only redraws a finger that already exists; it never creates the first one.
    if (finger == null || CurrentPanel == null) return;

    if (CurrentPanel.buttonList.Count <= 0) return;

    setFingerTip();
  }

  public void setFingerTip()
  {
    if (fingerPrefab != null)
    {
      // An index out of range, including -1, leaves the finger as it is.
      if (curButtonID >= 0 && curButtonID < CurrentPanel.buttonList.Count)
      {
        if (finger == null) finger = Instantiate(fingerPrefab);
        finger.transform.parent = CurrentPanel.fingerContainer.transform;
        // The button's position in panel-local space is used directly as the container-local
        // position, which is valid because of the container's identity transform.
        finger.transform.localPosition = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[curButtonID].transform.position);
        finger.transform.localScale = Vector3.one;
        finger.SetActive(true);
        // Making the container the last child draws it after the panel's other UI children, so the
        // finger appears on top.
        CurrentPanel.fingerContainer.transform.SetSiblingIndex(CurrentPanel.transform.childCount - 1);
      }
    }
  }

  public void HideFingerTip()
  {
    if (finger == null) return;
    finger.SetActive(false);
  }

  private void onConfirmStart()
  {
    if (CurrentPanel == null) {
      return;
    }

    if (isConfirmTouched)
    {//避免按键被拒绝，而状态需要进入hold
      CurrentPanel.OnHoldConfirm();
    }
    else
    {
      isConfirmTouched = true;

      // A true result from the panel's hook means the panel handled the key itself. A disabled
      // selection also stops the default action.
      if (CurrentPanel.OnPressedConfirm() || !CurrentPanel.CheckButtonEnable(curButtonID)) {
        return;
      }

      // Buttons have onClick invoked and toggles are flipped; other selectable types get no
      // default action.
      if (CurrentPanel.buttonList[curButtonID] is Button)
      {
        ((Button)(CurrentPanel.buttonList[curButtonID])).onClick.Invoke();
      }
      else if(CurrentPanel.buttonList[curButtonID] is Toggle)
      {
        Toggle toggle = (Toggle)(CurrentPanel.buttonList[curButtonID]);
        toggle.isOn = !toggle.isOn;
      }

      // If the action disabled or hid its own button, the selection moves to another button so the
      // next press has a valid target.
      if (CurrentPanel.CheckButtonEnable(curButtonID) == false)
      {
        RefreshButtonID();
        if (curButtonID >= 0 && panelList.Count > 0 && panelList[panelList.Count - 1].IsShowFinger)
        {
          setFingerTip();
        }
      }
    }
  }

  private void onConfirmEnded()
  {
    isConfirmTouched = false;
  }

  private void onCancelStart()
  {
    if (CurrentPanel != null)
    {
      CurrentPanel.Cancel();
    }
  }

  private void onLeftStart()
  {
    if (CurrentPanel == null) {
      return;
    }

    if (isLeftTouched)
    {
      CurrentPanel.OnHoldLeft();
    }
    else
    {
      isLeftTouched = true;

      // Same claim rule as confirm: the panel's hook or a disabled selection stops the move.
      if (CurrentPanel.OnPressedLeft() || !CurrentPanel.CheckButtonEnable(curButtonID)) {
        return;
      }

      Left();
      if (panelList.Count > 0 && panelList[panelList.Count - 1].IsShowFinger)
      {
        setFingerTip();
      }
    }
  }

  private void onLeftEnded()
  {
    isLeftTouched = false;
  }

  private void onRightStart()
  {
    if (CurrentPanel == null) {
      return;
    }

    if (isRightTouched)
    {
      CurrentPanel.OnHoldRight();
    }
    else
    {
      isRightTouched = true;

      if (CurrentPanel.OnPressedRight() || !CurrentPanel.CheckButtonEnable(curButtonID)) {
        return;
      }

      Right();
      if (panelList.Count > 0 && panelList[panelList.Count - 1].IsShowFinger)
      {
        setFingerTip();
      }
    }
  }

  private void onRightEnded()
  {
    isRightTouched = false;
  }

  private void onUpStart()
  {
    if (CurrentPanel == null) {
      return;
    }

    if (isUpTouched)
    {
      CurrentPanel.OnHoldUp();
    }
    else
    {
      isUpTouched = true;

      if (CurrentPanel.OnPressedUp() || !CurrentPanel.CheckButtonEnable(curButtonID)) {
        return;
      }

      Up();
      if (panelList.Count > 0 && panelList[panelList.Count - 1].IsShowFinger)
      {
        setFingerTip();
      }
    }
  }

  private void onUpEnded()
  {
    isUpTouched = false;
  }

  private void onDownStart()
  {
    if (CurrentPanel == null) {
      return;
    }

    if (isDownTouched)
    {
      CurrentPanel.OnHoldDown();
    }
    else
    {
      isDownTouched = true;

      if (CurrentPanel.OnPressedDown() || !CurrentPanel.CheckButtonEnable(curButtonID)) {
        return;
      }

      Down();
      if (panelList.Count > 0 && panelList[panelList.Count - 1].IsShowFinger)
      {
        setFingerTip();
      }
    }
  }

  private void onDownEnded()
  {
    isDownTouched = false;
  }

  /// <summary>
  /// Picks the nearest enabled button at or left of the current x and within yOffsetMax vertically.
  /// Every distance here is &lt;= 0, so the largest one is the closest: candidates at dx -30 and
  /// -120 give -30. A button directly above or below within the tolerance (dx 0) also qualifies.
  /// With no candidate, the selection is unchanged.
  /// </summary>
  private void Left()
  {
    Vector2 currentPos = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[curButtonID].transform.position);

    int nextButtonID = curButtonID;

    float minDistance = 0f;
    float distance;

    for (int i = 0; i < CurrentPanel.buttonList.Count; i++)
    {
      if (i != curButtonID && CurrentPanel.CheckButtonEnable(i))
      {
        Vector2 targetPos = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[i].transform.position);
        distance = targetPos.x - currentPos.x;

        if (Mathf.Abs((targetPos.y - currentPos.y)) <= yOffsetMax && distance <= 0)
        {
          // nextButtonID equal to curButtonID means no candidate has been taken yet, so the first
          // one is accepted whatever minDistance holds.
          if (nextButtonID == curButtonID || distance > minDistance)
          {
            minDistance = distance;
            nextButtonID = i;
          }
        }
      }
    }

    curButtonID = nextButtonID;
  }

  /// <summary>
  /// Mirror of Left, except that only buttons strictly to the right qualify; the smallest positive
  /// dx wins.
  /// </summary>
  private void Right()
  {
    Vector2 currentPos = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[curButtonID].transform.position);

    int nextButtonID = curButtonID;

    float minDistance = 0f;
    float distance;

    for (int i = 0; i < CurrentPanel.buttonList.Count; i++)
    {
      if (i != curButtonID && CurrentPanel.CheckButtonEnable(i))
      {
        Vector2 targetPos = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[i].transform.position);
        distance = targetPos.x - currentPos.x;

        if (Mathf.Abs((targetPos.y - currentPos.y)) <= yOffsetMax && distance > 0)
        {
          if (nextButtonID == curButtonID || distance < minDistance)
          {
            minDistance = distance;
            nextButtonID = i;
          }
        }
      }
    }

    curButtonID = nextButtonID;
  }

  /// <summary>
  /// Two passes. The first finds the nearest row above; the second picks, within that row, the
  /// button closest in x. Example with yOffsetMax 20 and current at (0,0): A(100,50), B(10,65) and
  /// C(0,120). The first pass picks A with minDistance 50. B is 65-50=15 above that row, which is
  /// within 20, and is closer in x (10 &lt; 100), so B wins. C is 70 above the row and is excluded.
  /// </summary>
  private void Up()
  {
    Vector2 currentPos = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[curButtonID].transform.position);

    int nextButtonID = curButtonID;

    float minDistance = 0f;
    float distance;

    Dictionary<int, Vector2> tempPosDic = new Dictionary<int, Vector2>();

    for (int i = 0; i < CurrentPanel.buttonList.Count; i++)
    {
      if (i != curButtonID && CurrentPanel.CheckButtonEnable(i))
      {
        Vector2 targetPos = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[i].transform.position);
        distance = targetPos.y - currentPos.y;

        // Only buttons more than yOffsetMax above count, so neighbours on the current row are
        // skipped.
        if (distance > yOffsetMax)
        {
          tempPosDic.Add(i, targetPos);

          if (nextButtonID == curButtonID || distance < minDistance)
          {
            minDistance = distance;
            nextButtonID = i;
          }
        }
      }
    }

    // The second pass runs only when the first pass found a candidate; otherwise the selection is
    // unchanged.
    if (nextButtonID != curButtonID)
    {
      float sameYXOffset = Mathf.Abs(tempPosDic[nextButtonID].x - currentPos.x);
      tempPosDic.Remove(nextButtonID);
      List<int> tempIDList = new List<int>(tempPosDic.Keys);

      for (int i = 0; i < tempIDList.Count; i++)
      {
        // Candidates no more than yOffsetMax above the nearest row's height count as that row.
        if ((tempPosDic[tempIDList[i]].y - currentPos.y - minDistance) <= yOffsetMax)
        {
          float tempDistance = Mathf.Abs(tempPosDic[tempIDList[i]].x - currentPos.x);

          if (tempDistance < sameYXOffset)
          {
            sameYXOffset = tempDistance;
            nextButtonID = tempIDList[i];
          }
        }
      }

      curButtonID = nextButtonID;
    }
  }

  /// <summary>
  /// Mirror of Up, where vertical distances are negative. The first pass keeps the largest one,
  /// which is closest to zero (dy -40 beats -90). The second pass then prefers the smallest x
  /// offset within yOffsetMax below that row.
  /// </summary>
  private void Down()
  {
    Vector2 currentPos = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[curButtonID].transform.position);

    int nextButtonID = curButtonID;

    float minDistance = 0f;
    float distance;

    Dictionary<int, Vector2> tempPosDic = new Dictionary<int, Vector2>();

    for (int i = 0; i < CurrentPanel.buttonList.Count; i++)
    {
      if (i != curButtonID && CurrentPanel.CheckButtonEnable(i))
      {
        Vector2 targetPos = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[i].transform.position);
        distance = targetPos.y - currentPos.y;

        if (distance < -yOffsetMax)
        {
          tempPosDic.Add(i, targetPos);

          if (nextButtonID == curButtonID || distance > minDistance)
          {
            minDistance = distance;
            nextButtonID = i;
          }
        }
      }
    }

    if (nextButtonID != curButtonID)
    {
      float sameYXOffset = Mathf.Abs(tempPosDic[nextButtonID].x - currentPos.x);
      tempPosDic.Remove(nextButtonID);

      List<int> tempIDList = new List<int>(tempPosDic.Keys);

      for (int i = 0; i < tempIDList.Count; i++)
      {
        // minDistance minus the candidate's dy is how far the candidate lies below the nearest
        // row.
        if ((minDistance - (tempPosDic[tempIDList[i]].y - currentPos.y)) <= yOffsetMax)
        {
          float tempDistance = Mathf.Abs(tempPosDic[tempIDList[i]].x - currentPos.x);

          if (tempDistance < sameYXOffset)
          {
            sameYXOffset = tempDistance;
            nextButtonID = tempIDList[i];
          }
        }
      }

      curButtonID = nextButtonID;
    }
  }

  private void MainControl()
  {
    if (CurrentPanel != null && CurrentPanel.buttonList.Count > 0)
    {
      // A panel whose buttons were all disabled at registration gets its selection retried every
      // frame until one becomes enabled.
      if (curButtonID == -1)
      {
        RefreshButtonID();
        if (curButtonID >= 0 && panelList.Count > 0 && panelList[panelList.Count - 1].IsShowFinger)
        {
          setFingerTip();
        }
      }
      else
      {
        // If the selected button, or one of its parents, was deactivated, the selection moves to
        // the default or first enabled button.
        if (CurrentPanel.buttonList[curButtonID].gameObject.activeSelf == false || CurrentPanel.buttonList[curButtonID].gameObject.activeInHierarchy == false)
        {
          RefreshButtonID();
          if (curButtonID >= 0 && panelList.Count > 0 && panelList[panelList.Count - 1].IsShowFinger)
          {
            setFingerTip();
          }
        }
        else if (finger != null)
        {
          // Otherwise the finger follows the selected button every frame, so it keeps up with
          // buttons that move.
          finger.transform.localPosition = CurrentPanel.transform.InverseTransformPoint(CurrentPanel.buttonList[curButtonID].transform.position);
        }
      }
    }

    // GetKey is true on every held frame, so the Start handlers run each frame and their flags
    // tell the first press apart from holding. GetKeyUp clears the flag on release.
    if (Input.GetKey(KeyCode.Keypad0) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.KeypadEnter) ||
        Input.GetKey(KeyCode.Return))
    {
      onConfirmStart();
    }

    if (Input.GetKeyUp(KeyCode.Keypad0) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) ||
        Input.GetKeyUp(KeyCode.Return))
    {
      onConfirmEnded();
    }

    if (Input.GetKey(KeyCode.UpArrow))
    {
      onUpStart();
    }

    if (Input.GetKeyUp(KeyCode.UpArrow))
    {
      onUpEnded();
    }

    if (Input.GetKey(KeyCode.DownArrow))
    {
      onDownStart();
    }

    if (Input.GetKeyUp(KeyCode.DownArrow))
    {
      onDownEnded();
    }

    if (Input.GetKey(KeyCode.LeftArrow))
    {
      onLeftStart();
    }

    if (Input.GetKeyUp(KeyCode.LeftArrow))
    {
      onLeftEnded();
    }

    if (Input.GetKey(KeyCode.RightArrow))
    {
      onRightStart();
    }

    if (Input.GetKeyUp(KeyCode.RightArrow))
    {
      onRightEnded();
    }
  }

  private void Update()
  {
    MainControl();
  }

  public bool CheckUIComponentVisible(Vector3 worldPos)
  {
    // UICamera.rect is the camera's normalized viewport rectangle, and WorldToViewportPoint gives
    // the point in the same normalized units, so they can be compared directly.
    return UICamera.rect.Contains(UICamera.WorldToViewportPoint(worldPos));
  }
}

/// <summary>
/// One stack entry: the registered panel, and whether the finger shows while that panel is on top.
/// </summary>
public class PanelInfo
{
  public IptvPanel CurrentPanel;
  public bool IsShowFinger = true;
}
