/*
 * Scales the object at Start by the canvas size over width and height; a 1080x1920 canvas against
 * 720x1280 gives 1.5.
 */
using UnityEngine;

public class PanelRectItem : MonoBehaviour {
    public float width = 720f;
    public float height = 1280f;
    void Start () {
        transform.localScale = new Vector3((CanvasRectManager.instance.canvasRect.sizeDelta.x/width), (CanvasRectManager.instance.canvasRect.sizeDelta.y / height), 1f); 
	}	
}
