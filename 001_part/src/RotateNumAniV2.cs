/*
 * Drives one digit of a rolling counter with three labels stacked as previous, current and next.
 * MoveToNum sets the target and relabels the stack. Update slides the middle label up to the top
 * slot and the bottom label into the middle. Each time a slide finishes, curNum rises by one
 * modulo 10 and the labels swap roles. Digits only roll upward, so going from 9 to 1 passes
 * through 0.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 某个number的动画，上一个number显示在上方，当前number显示在中间，下一个number在最下面
/// </summary>
public class RotateNumAniV2 : MonoBehaviour
{
    //当前所处的值，0~9
    private int curNum = 0;

    //速度，用于控制动画的播放速度
    public float speed = 1f;

    //Ct number, 用于记录初始状态或者记录当前的状态
    public UI_SpriteLabel topSprite;

    public UI_SpriteLabel midSprite;

    public UI_SpriteLabel btoSprite;

    public Vector3 topPos;

    public Vector3 midPos;

    public Vector3 btoPos;

    private bool isPositionRight = false;

    private float startTime = 0.0f;

    //目标值
    public int targetNum;

    //目标值变化时调用
    public void MoveToNum(int _target)
    {
        targetNum = _target;
        // (curNum + 9) % 10 is the previous digit, e.g. 0 shows 9 above it.
        topSprite.ShowContent(((curNum + 9) % 10) + "");
        midSprite.ShowContent(curNum + "");

        if (curNum + 1 >= 10)
        {
            btoSprite.ShowContent("0");
        }
        else
        {
            btoSprite.ShowContent((curNum + 1) + "");
        }
    }

    private void StartAni()
    {
        if (targetNum == curNum)
        { }
    }

    private void Update()
    {
        if (targetNum == curNum)
        {
            // Once the target is reached, the labels are snapped to their slots a single time.
            if (!isPositionRight)
            {
                if (midSprite.transform.localPosition == midPos && topSprite.transform.localPosition == topPos
                    && btoSprite.transform.localPosition == btoPos)
                {

                }
                else
                {
                    topSprite.transform.localPosition = topPos;
                    btoSprite.transform.localPosition = btoPos;
                    midSprite.transform.localPosition = midPos;
                }
                isPositionRight = true;
            }
        }
        else
        {
            isPositionRight = false;
            var deltaTime = Time.deltaTime;
            var absMove = Mathf.Abs(targetNum - curNum);
            // Speed scales with the remaining distance. From 2 to 7 with speed 1, t grows by 5 per
            // second, so each step takes 0.2 s.
            startTime = startTime + (deltaTime * absMove * speed);
            var pathTime = startTime;
            midSprite.transform.localPosition = Vector3.Lerp(midPos, topPos, pathTime);
            btoSprite.transform.localPosition = Vector3.Lerp(btoPos, midPos, pathTime);

            // Lerp clamps t to 1, so the middle label lands exactly on topPos and the step
            // completes.
            if (midSprite.transform.localPosition == topPos)
            {
                curNum++;
                curNum = curNum % 10;

                startTime = 0f;
                // The old middle becomes the top and the bottom becomes the middle. The old top is
                // reused as the bottom and shows the next digit.
                UI_SpriteLabel _curSprite = midSprite;
                midSprite = btoSprite;
                btoSprite = topSprite;
                topSprite = _curSprite;
                int _next = curNum + 1;
                _next = _next % 10;
                btoSprite.ShowContent(_next + "");
            }
        }
    }
}
