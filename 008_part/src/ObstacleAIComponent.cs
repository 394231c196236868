using UnityEngine;

/// <summary>
/// 障碍物AI: how an obstacle (a 纹理人 that chases or wanders) picks its way — aiType says which
/// kind of choice it is, up/down/left/right the ways it may go. GetMoveDir answers in keypad
/// numbers: 8 up, 2 down, 4 left, 6 right, 5 stay; random picks one of the allowed ways each time,
/// otherwise the first allowed in that order.
/// </summary>
public class ObstacleAIComponent : MonoBehaviour
{
    public AIType aiType = AIType.忽略;
    public bool random;
    public bool up;
    public bool down;
    public bool left;
    public bool right;

    public int GetMoveDir()
    {
        int[] dirs = new int[4];
        int count = 0;
        if (up) dirs[count++] = 8;
        if (down) dirs[count++] = 2;
        if (left) dirs[count++] = 4;
        if (right) dirs[count++] = 6;
        if (count == 0)
            return 5;
        return random ? dirs[Random.Range(0, count)] : dirs[0];
    }

    public void Serialized(ObstacleComponentFieldInfo info)
    {
        info.aiType = aiType;
        info.random = random;
        info.up = up;
        info.down = down;
        info.left = left;
        info.right = right;
    }

    public void Deserialize(ObstacleComponentFieldInfo info)
    {
        aiType = info.aiType;
        random = info.random;
        up = info.up;
        down = info.down;
        left = info.left;
        right = info.right;
    }
}
