using UnityEngine;

/// <summary>
/// 相机淡入淡出: a screen-wide colour over the camera for a level event. Fade in goes from color to
/// clear in fadeTime; fade out goes from clear to color in fadeTime and holds it keepTime. The
/// object then removes itself. CurrentColor is the colour over the screen now.
/// </summary>
public class CameraFadeControl : MonoBehaviour
{
    public Color CurrentColor;

    private Color color;
    private float fadeTime;
    private float keepTime;
    private bool fadeIn;
    private float time;

    public void Init(Color color, float fadeTime, float keepTime, bool fadeIn)
    {
        this.color = color;
        this.fadeTime = fadeTime;
        this.keepTime = fadeIn ? 0f : keepTime;
        this.fadeIn = fadeIn;
        time = 0f;
        SetAlpha(fadeIn ? 1f : 0f);
    }

    void Update()
    {
        time += Time.deltaTime;
        float t = fadeTime > 0f ? Mathf.Clamp01(time / fadeTime) : 1f;
        SetAlpha(fadeIn ? 1f - t : t);
        if (time >= fadeTime + keepTime)
            Destroy(gameObject);
    }

    private void SetAlpha(float alpha)
    {
        CurrentColor = new Color(color.r, color.g, color.b, color.a * alpha);
    }
}
