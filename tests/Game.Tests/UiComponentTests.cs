/*
 * Each test builds bare RectTransform objects in code, attaches one UI component, and then steps
 * EngineLoop to check positions, scales or created children. The tween, the sprite-digit label and
 * the canvas-scaling panel are each tested alone, with no scene loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Animation components, sprite-digit labels, screen layout, on a panel's objects.
public class UiComponentTests
{
    static GameObject UiObject(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        // Passing false to SetParent keeps the new object's local position and scale instead of
        // preserving its world placement.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    [Fact]
    public void A_tween_animation_moves_its_object_from_its_start_to_its_end_over_the_frames()
    {
        using (Play play = new Play())
        {
            GameObject panel = UiObject("Panel", null);
            GameObject child = UiObject("Title", panel.transform);
            // The object stays inactive until from, to, duration and finalEvent are set. The
            // assert right after SetActive(true) shows activation places it at from.
            child.SetActive(false);
            SimpleTweenAni ani = child.AddComponent<SimpleTweenAni>();
            ani.from = new Vector3(0f, -100f, 0f);
            ani.to = new Vector3(0f, 50f, 0f);
            ani.duration = 1f;
            int ends = 0;
            ani.finalEvent = new UnityEngine.Events.UnityEvent();
            ani.finalEvent.AddListener(() => ends++);

            child.SetActive(true);
            Assert.Equal(-100f, child.transform.localPosition.y, 3);
            EngineLoop.Run(0.5f);
            float midway = child.transform.localPosition.y;
            // Halfway through the one-second duration the position lies strictly between the ends.
            // A further second then passes the duration, which leaves the object exactly at to and
            // fires finalEvent once.
            Assert.InRange(midway, -99f, 49f);
            EngineLoop.Run(1f);
            Assert.Equal(50f, child.transform.localPosition.y, 3);
            Assert.Equal(1, ends);
        }
    }

    [Fact]
    public void A_sprite_label_lays_one_digit_image_per_character()
    {
        using (Play play = new Play())
        {
            GameObject digit = UiObject("digit", null);
            digit.AddComponent<Image>();
            UI_SpriteLabel label = UiObject("Score", null).AddComponent<UI_SpriteLabel>();
            label.imagePrefab = digit;
            label.spriteName = "num_";
            label.xSpace = 2;
            label.mText = "12";

            label.CreateLabel();
            Assert.Equal(2, label.transform.childCount);
            Image second = label.transform.GetChild(1).GetComponent<Image>();
            // Each child image takes the sprite named spriteName plus its character, so the second
            // digit of "12" uses num_2.
            Assert.Equal("num_2", second.sprite.name);
            // A RectTransform defaults to a width of 100, so the second digit sits at 1 × (100 +
            // xSpace 2) = 102.
            Assert.Equal(102f, second.transform.localPosition.x, 3);
        }
    }

    [Fact]
    public void A_panel_scales_to_the_canvas_against_its_design_size()
    {
        using (Play play = new Play())
        {
            GameObject canvas = UiObject("Canvas", null);
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
            // The canvas is inactive while its components are added, so CanvasRectManager already
            // has its canvas field set when it activates.
            canvas.SetActive(false);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasRectManager>().canvas = canvas.GetComponent<Canvas>();
            canvas.SetActive(true);
            GameObject panel = UiObject("Panel", canvas.transform);
            panel.AddComponent<PanelRectItem>();

            EngineLoop.Frame();
            // A 1080 by 1920 canvas yields a scale of 1.5 on x and y (1080 / 1.5 = 720, 1920 / 1.5
            // = 1280), while z stays 1.
            Assert.Equal(new Vector3(1.5f, 1.5f, 1f), panel.transform.localScale);
        }
    }
}
