/*
 * Pages a panel sideways by dragging. While a pointer drags, the moved transform follows the
 * pointer delta within horizontal bounds. When the drag ends, the total horizontal travel decides
 * whether to step to the next or the previous page. Each page change recomputes a target x from
 * the panel's width, and Update eases the transform toward that target whenever no drag is active.
 * Page changes, including the initial one in Start, are reported through both a delegate and a
 * serializable UnityEvent.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

public class DragPagePanel : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public ChangePageCallBack pageChangeEvent;
    public PageChangeEvent pageEvent;

    public float dragSpeed = 1f;
    public bool isHorizontal = true;
    public bool isVertical = true;
    public int maxPage = 3;
    public float dragEffectDis = 100;
    public float bounceSpeed = 1f;
    public float outDragDis = 50f;

    private Vector3 startPosition;
    private Vector3 endPosition;
    private Vector3 targetPosition;

    /// <summary>
    /// The object actually moved; it can differ from the GameObject that receives the drag events.
    /// </summary>
    public Transform moveTrans;

    private bool isDrag = false;

    private int pageId = 1;
    private float dragWidth = 0;

    /// <summary>
    /// Hides Component.transform, so every position read and write in this class acts on moveTrans
    /// instead of on this object.
    /// </summary>
    public Transform transform
    {
        get { return moveTrans; }
    }

    void Start ()
    {
        // The width comes from this object's RectTransform and is split evenly into pages; with
        // width 900 and maxPage 3, each page is 300 units.
        dragWidth = gameObject.GetComponent<RectTransform>().rect.width;
        SetTargetPosition();
    }

    public void OnBeginDrag(PointerEventData data)
    {
        startPosition = transform.localPosition;
        isDrag = true;
    }

    private void Update()
    {
        if (!isDrag)
        {
            // Lerp by deltaTime*bounceSpeed covers a fraction of the remaining gap each frame, so
            // the motion slows as it nears the target.
            if(transform.localPosition != targetPosition)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * bounceSpeed);
            }
        }
    }

    public void OnDrag(PointerEventData data)
    {
        {
            Vector2 dragVector2 = data.delta;
            if (!isHorizontal)
            {
                dragVector2.x = 0;
            }

            if (!isVertical)
            {
                dragVector2.y = 0;
            }

            Vector3 newPosition = transform.localPosition + new Vector3(dragVector2.x*dragSpeed, dragVector2.y*dragSpeed, 0f);
            // With 300-unit pages and outDragDis 50, a move is accepted only while x stays within
            // (-500, 200]; a move outside that range is dropped whole, and y is never bounded.
            if ((newPosition.x <= (dragWidth / maxPage * 0.5f + outDragDis) && newPosition.x > (-dragWidth / maxPage * 1.5f - outDragDis)))
            {
                transform.localPosition = newPosition;
            }
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        endPosition = transform.localPosition;
        SetDeagPosition();
        isDrag = false;
    }

    private void SetDeagPosition()
    {
        // Dragging left gives a negative beatX and moves to the next page; travel shorter than
        // dragEffectDis either way changes nothing, and Update eases back to the current target.
        float beatX = endPosition.x - startPosition.x;
        if (beatX < dragEffectDis && beatX > -dragEffectDis)
        {
        }
        else
        {
            if (beatX <= -dragEffectDis)
            {
                OnNextPage();
            }
            else
            {
                OnPrePage();
            }
        }
    }

    public void OnNextPage()
    {
        if (pageId == maxPage)
        {
        }
        else
        {
            pageId++;
            SetTargetPosition();
        }
    }

    public void OnPrePage()
    {
        if (pageId ==1)
        {
        }
        else
        {
            pageId--;
            SetTargetPosition();
        }
    }

    /// <summary>
    /// pageId is taken as given, without the 1..maxPage check that OnNextPage and OnPrePage apply.
    /// </summary>
    public void SetPageId(int _pageId)
    {
        pageId = _pageId;
        SetTargetPosition();
    }

    private void SetTargetPosition()
    {
        // With 300-unit pages, page 1 gives x 150, page 2 gives -150 and page 3 gives -450; y and
        // z keep their current values.
        float panelPositionX = dragWidth / maxPage * (1.5f - pageId);
        targetPosition = new Vector3(panelPositionX, transform.localPosition.y, transform.localPosition.z);

        CallPageChange();
    }

    private void CallPageChange()
    {
        if (pageChangeEvent != null)
        {
            pageChangeEvent(pageId);
        }
        if (pageEvent != null)
        {
            pageEvent.Invoke(pageId);
        }
    }
}


/// <summary>
/// Serializable so that the int-taking event can be wired up in the Inspector.
/// </summary>
[System.Serializable]
public class PageChangeEvent : UnityEvent<int> { }
