using UnityEngine;

/// <summary>
/// 道具: a prop standing on the road (tag "Prop"). The player's CharacterControl takes it on touch:
/// magnet and shield start at once through the player's SkillControl for duration seconds, and
/// CharacterGetPropEvent tells the rest of the game; the prop then hides until it is put back.
/// </summary>
public class PropSpawn : MonoBehaviour
{
    public int spawnID = 1;
    public PropSpawnType type;
    public float showRate = 1f;
    public float duration = 10f;

    private bool isGot = false;

    void OnEnable()
    {
        isGot = false;
    }

    public void GetProp(CharacterControl characterCtrl)
    {
        if (isGot)
            return;
        isGot = true;
        SkillControl skillControl = characterCtrl.GetComponent<SkillControl>();
        if (skillControl != null)
        {
            switch (type)
            {
                case PropSpawnType.Magnet:
                    skillControl.UseMagnet(duration, SkillLauncher.PLAYER);
                    break;
                case PropSpawnType.Shield:
                    skillControl.EquipShield(duration);
                    break;
            }
        }
        GameEventDispatcher.dispatcherEvent(this, new CharacterGetPropEvent(characterCtrl, type, duration));
        gameObject.SetActive(false);
    }

    public PropSpawnInfo Serialize()
    {
        Transform tran = transform;
        return new PropSpawnInfo
        {
            spawnID = spawnID,
            type = type,
            localPosition = tran.localPosition,
            localRotation = tran.localRotation,
            localScale = tran.localScale,
            showRate = showRate,
            duration = duration
        };
    }

    public void DeSerialize(PropSpawnInfo info)
    {
        Transform tran = transform;
        tran.localPosition = info.localPosition;
        tran.localRotation = info.localRotation;
        tran.localScale = info.localScale;
        spawnID = info.spawnID;
        type = info.type;
        showRate = info.showRate;
        duration = info.duration;
        isGot = false;
    }
}
