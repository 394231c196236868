/*
 * Builds a floating number from sprite prefabs, one child per character of mText, then pushes the
 * whole label to a random nearby point and tweens it with DOTween towards another random point
 * over lifeTime. Update counts the same lifeTime down and deactivates the object when it runs out.
 * OnEnable restores the countdown, so a pooled label can be re-enabled and shown again with
 * ShowContent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

    public class TextureLabel : MonoBehaviour
    {
        public enum AlignmentType
        {
            left,
            center,
            right
        }
        public AlignmentType alignment = AlignmentType.left;

        public bool isHiden = false;

        public float lifeTime = 1;

        private float currentLife;

        public float startOX = 1.0f;                       //数字起始位置的横坐标随机范围
        public float startOY = 1.0f;                       //数字起始位置的纵坐标随机范围
        public float offsetX = 2.0f;                       //数字飘过去的横坐标范围
        public float offsetY = 2.0f;                       //数字飘过去的纵坐标范围

        public List<GameObject> nums;

        public float fontScale;

        public float xSpace;

        public string mText;

        public SpriteRenderer sprite;
        public Color fontColor;

        private SimpleTweenAni stAni;

        void Awake()
        {
            if (stAni == null)
            {
                stAni = GetComponent<SimpleTweenAni>();
            }
        }
        void OnEnable()
        {
            isHiden = false;
            // Reset on every enable, so the countdown starts from the full lifeTime each time the
            // object is reused.
            currentLife = lifeTime;
        }

        void Update()
        {
            currentLife -= Time.deltaTime;
            // When the countdown reaches zero the object deactivates itself, which stops Update
            // until the next OnEnable.
            if (currentLife <= 0)
            {
                isHiden = true;
                gameObject.SetActive(false);
            }

        }

        //显示文字
        [ContextMenu("显示文字")]
        public void CreateLabel()
        {
            // An empty string passes this check: it makes no children but still moves the label.
            if (mText == null)
                return;
            this.transform.DeleteAllChild();

            char[] charArray = mText.ToCharArray();
            for (int i = 0; i < charArray.Length; i++)
            {
                string tempChar = charArray[i].ToString();
                if (tempChar == "")
                    continue;

                GameObject go;
                // The text may hold only digits and '-': '-' maps to nums[10] and each digit to
                // nums[0] to nums[9], and any other character makes int.Parse throw.
                if (tempChar == "-")
                    go = GameObject.Instantiate<GameObject>(nums[10]);
                else
                    go = GameObject.Instantiate<GameObject>(nums[int.Parse(tempChar)]);

                go.transform.parent = this.transform;
                SpriteRenderer _sprite = go.GetComponent<SpriteRenderer>();
                go.transform.localScale = Vector3.one * fontScale;
                go.gameObject.name = i + "";

                if (alignment == AlignmentType.left)
                {
                    // Positions grow towards negative x: with xSpace 2, "123" puts its characters
                    // at 0, -2 and -4.
                    go.transform.localPosition = new Vector3(-i * xSpace, 0, 0);
                }
                else if (alignment == AlignmentType.center)
                {
                    // Centres the row on the origin: with three characters and xSpace 2, the
                    // offsets are 2, 0 and -2.
                    go.transform.localPosition = new Vector3(-(i - (charArray.Length - 1) / 2f) * xSpace, 0, 0);
                }
                else if (alignment == AlignmentType.right)
                {
                    // Puts the last character at the origin: with three characters and xSpace 2,
                    // the offsets are 4, 2 and 0.
                    go.transform.localPosition = new Vector3(-(i - charArray.Length + 1) * xSpace, 0, 0);
                }

                go.transform.localEulerAngles = new Vector3(0, -180, 0);
            }

            // The start offset is added to the current position, so repeated calls keep moving the
            // label. The tween then runs for lifeTime, so it ends when Update hides the object.
            this.transform.position += this.transform.right * UnityEngine.Random.Range(-startOX, startOX) + this.transform.up * UnityEngine.Random.Range(0, startOY);

            //移动到随机点
            this.transform.DOMove(this.transform.position + this.transform.right * UnityEngine.Random.Range(-offsetX, offsetX) + 
                this.transform.up * UnityEngine.Random.Range(0, offsetY), lifeTime);
        }

        /// <summary>
        /// 数字显示
        /// </summary>
        /// <param name="content"></param>
        public void ShowContent(string content)
        {
            mText = content;
            CreateLabel();
        }
        /// <summary>
        /// 数字显示
        /// </summary>
        /// <param name="content">显示文字</param>
        /// <param name="_color">显示颜色</param>
        public void ShowContent(string content, Color _color)
        {
            // Only this overload applies fontColor. It recolours every child SpriteRenderer after
            // CreateLabel has built them, while the one-argument overload keeps the prefabs' own
            // colours.
            mText = content;
            fontColor = _color;
            CreateLabel();
            foreach (Transform child in this.transform)
            {
                SpriteRenderer childSprite = child.GetComponent<SpriteRenderer>();
                if (childSprite != null)
                    childSprite.color = fontColor;
            }

        }

    }
