using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 界面管理器: panels are views in Resources loaded by name, instantiated once under UIRoot as
/// "name(Clone)" and then shown and hidden; depth orders them (the highest depth is on top).
/// Lazily makes its root, the canvas (Resources/UIRoot), on first access and keeps it across scenes.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager _instance;
    public static UIManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("UIRoot"));
                go.name = "UIRoot";
                DontDestroyOnLoad(go);
                _instance = go.GetComponent<UIManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Tips are stacked in this container, which stays above every panel.
    /// </summary>
    public GameObject AlertTipPanel;
    public GameObject AlertTip;

    private readonly Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
    private readonly Dictionary<string, int> depths = new Dictionary<string, int>();
    private readonly Dictionary<string, int> shownAt = new Dictionary<string, int>();
    private int showCount;

    public Transform UIRoot
    {
        get { return transform; }
    }

    void Awake()
    {
        AlertTipPanel = new GameObject("AlertTipPanel");
        AlertTipPanel.AddComponent<RectTransform>();
        AlertTipPanel.transform.SetParent(transform, false);
        AlertTip = Resources.Load<GameObject>("AlertTip");
    }

    public GameObject ShowPanel(string name)
    {
        return ShowPanel(name, 0);
    }

    public GameObject ShowPanel(string name, int depth)
    {
        GameObject panel = GetPanel(name);
        if (panel == null)
        {
            GameObject prefab = Resources.Load<GameObject>(name);
            panel = Instantiate(prefab, UIRoot, false);
            panels[name] = panel;
        }
        depths[name] = depth;
        shownAt[name] = ++showCount;
        panel.SetActive(true);
        Reorder();
        return panel;
    }

    public void HidePanel(string name)
    {
        HidePanel(name, false);
    }

    /// <summary>
    /// Hides a panel; with destroy it goes, and the next ShowPanel instantiates it again.
    /// </summary>
    public void HidePanel(string name, bool destroy)
    {
        GameObject panel = GetPanel(name);
        if (panel == null)
            return;
        panel.SetActive(false);
        if (destroy)
        {
            Destroy(panel);
            panels.Remove(name);
            depths.Remove(name);
            shownAt.Remove(name);
        }
    }

    /// <summary>
    /// The panel instantiated under this name, shown or hidden; null when there is none.
    /// </summary>
    public GameObject GetPanel(string name)
    {
        GameObject panel;
        if (panels.TryGetValue(name, out panel) && panel != null)
            return panel;
        panels.Remove(name);
        return null;
    }

    /// <summary>
    /// The shown panel with the highest depth; among equal depths the one shown last.
    /// </summary>
    public GameObject GetTopPanel()
    {
        for (int i = UIRoot.childCount - 1; i >= 0; i--)
        {
            GameObject go = UIRoot.GetChild(i).gameObject;
            if (go != AlertTipPanel && go.activeSelf && panels.ContainsValue(go))
                return go;
        }
        return null;
    }

    public int GetTopPanelZ()
    {
        GameObject top = GetTopPanel();
        foreach (KeyValuePair<string, GameObject> pair in panels)
            if (pair.Value == top)
                return depths[pair.Key];
        return 0;
    }

    public void showAlertTip(string tips)
    {
        this.showMyTips(tips, false);
    }

    public void showMyTips(string tips)
    {
        this.showMyTips(tips, false);
    }

    /// <summary>
    /// Keeps the children in depth order, the panel shown last going above others of its depth.
    /// </summary>
    private void Reorder()
    {
        List<string> names = new List<string>(depths.Keys);
        names.Sort((a, b) => depths[a] != depths[b] ? depths[a].CompareTo(depths[b]) : shownAt[a].CompareTo(shownAt[b]));
        foreach (string n in names)
        {
            GameObject panel = GetPanel(n);
            if (panel != null && panel.activeSelf)
                panel.transform.SetAsLastSibling();
        }
        AlertTipPanel.transform.SetAsLastSibling();
    }
}
