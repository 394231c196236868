using UnityEngine;

/// <summary>
/// 镜头特效: the game camera's blur for level events. OpenCameraBlur blurs the view tinted with
/// color, coming on over fadeTime, and clears itself after keepTime (0 keeps it until
/// CloseCameraBlur).
/// </summary>
public class CameraEffects : MonoBehaviour
{
    public static CameraEffects Instance;

    public bool isBlur;
    public float blurAmount;
    public Color blurColor;

    private float fadeTime;
    private float keepTime;
    private float time;

    void Awake()
    {
        Instance = this;
    }

    public void OpenCameraBlur(float keepTime, float fadeTime, Color color)
    {
        isBlur = true;
        blurColor = color;
        this.keepTime = keepTime;
        this.fadeTime = fadeTime;
        time = 0f;
        blurAmount = fadeTime > 0f ? 0f : 1f;
    }

    public void CloseCameraBlur()
    {
        isBlur = false;
        blurAmount = 0f;
    }

    void Update()
    {
        if (!isBlur)
            return;
        time += Time.deltaTime;
        blurAmount = fadeTime > 0f ? Mathf.Clamp01(time / fadeTime) : 1f;
        if (keepTime > 0f && time >= fadeTime + keepTime)
            CloseCameraBlur();
    }
}
