// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour, the scene's EventSystem (made on
// first use when the scene has none, as every Unity UI scene has one) holding the selected object,
// pointer event data and the handler interfaces the game implements. UI input is not raycast; a
// tap (mouse button 0 going down) is raycast into the 3D scene from the main camera, as a
// PhysicsRaycaster on it does: the Selectable hit becomes the selected object (none if nothing
// selectable is hit) and the IPointerClickHandlers hit get the click.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                if (systems.Count == 0) new GameObject("EventSystem").AddComponent<EventSystem>();
                return systems.Count > 0 ? systems[0] : null;
            }
        }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        public void SetSelectedGameObject(GameObject selected) { m_CurrentSelected = selected; }

        void Update()
        {
            if (!Input.GetMouseButtonDown(0) || Camera.main == null) return;
            RaycastHit hit;
            GameObject go = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity) ? hit.collider.gameObject : null;
            UI.Selectable selectable = go != null ? go.GetComponentInParent<UI.Selectable>() : null;
            SetSelectedGameObject(selectable != null && selectable.IsInteractable() ? selectable.gameObject : null);
            if (go == null) return;
            var data = new PointerEventData(this) { pointerEnter = go, position = Input.mousePosition };
            foreach (IPointerClickHandler h in go.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>().ToList()) h.OnPointerClick(data);
        }

        protected override void OnEnable() { systems.Add(this); }
        protected override void OnDisable() { systems.Remove(this); }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerEnter { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
