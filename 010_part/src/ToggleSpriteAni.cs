/*
 * Cycles an Image through SrcSpriteNames, setting each name every ChangeTime seconds and wrapping
 * to the first name after the last.
 */
using UnityEngine;
using UnityEngine.UI;

    public class ToggleSpriteAni : MonoBehaviour
    {
        public Image Target;
        public float ChangeTime = 0.2f;
        public string[] SrcSpriteNames;

        int index = 0;
        private float tempTime;

        void Start()
        {
            index = 0;
            Target.SetSprite(SrcSpriteNames[0]);
            index++;
            // Start shows name 0 at once, so index already points at the next name. With a single
            // name, the modulo keeps index at 0.
            index %= SrcSpriteNames.Length;
            tempTime = ChangeTime;
        }

        void Update()
        {
            tempTime -= UnityEngine.Time.deltaTime;
            if (tempTime <= 0)
            {
                Target.SetSprite(SrcSpriteNames[index]);
                index++;
                index %= SrcSpriteNames.Length;
                tempTime = ChangeTime;
            }
        }

    }
