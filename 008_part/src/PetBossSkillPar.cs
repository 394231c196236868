/*
 * A boss skill effect that launches its child fire objects one by one. On enable, each child gets
 * a random yaw. In Update, each child whose exitTime has passed is activated, raycasts forward to
 * the Ground layer and passes the hit point and its speed to its PetBossFireCtrl.StartMove. The
 * effect destroys itself once lifeTime is reached.
 */
using UnityEngine;

public class PetBossSkillPar : MonoBehaviour {

    public float speed = 5;
    public float lifeTime = 1f;
    public float staySpeed = 60;
    public float parStayTime = 0.1f; //坑 X方向停留的时间

    public Transform parTr;
    public PetSkillParConfig[] decoratePar;
    private float timer = 0;
    void OnEnable()
    {
        // Resetting the timer restarts the launch schedule each time the object is enabled.
        timer = 0;
        if (decoratePar != null)
        {
            for (int i = 0; i < decoratePar.Length; i ++)
            {
                PetSkillParConfig cpar = decoratePar[i];
                // An integer Random.Range(0,3) gives 0, 1 or 2 with equal chance. For an xOffset
                // of 25, that means a yaw of -25, 0 or 25 degrees.
                int sign = Random.Range(0,3);
                float yAngle = 0;
                switch (sign)
                {
                    case 0:
                        yAngle = cpar.xOffset * -1;
                        break;
                    case 1:
                        yAngle = 0;
                        break;
                    case 2:
                        yAngle = cpar.xOffset;
                        break;
                }
                cpar.decoratePar.Rotate(cpar.decoratePar.up,yAngle);
               
            }
        }
    }

    void Update()
    {
        // The timer only advances while the game is running, so pauses delay both the launches and
        // the self-destroy.
        if (Master.GameState != GameState.Running)
            return;
        float moveSpeed = speed;
        if (timer <= parStayTime)
        {
            moveSpeed = staySpeed;
        }
        timer += Time.deltaTime;
        if (decoratePar != null)
        {
            for (int i = 0; i < decoratePar.Length; i++)
            {
                PetSkillParConfig cpar = decoratePar[i];
                if (cpar == null)
                    continue;
                if (timer >= cpar.exitTime)
                {
                    if (cpar.decoratePar != null)
                    {
                        cpar.decoratePar.gameObject.SetActive(true);
                        RaycastHit hit;
                        // If the ray misses, the child is still activated but StartMove is not
                        // called for it.
                        if (Physics.Raycast(cpar.decoratePar.position, cpar.decoratePar.forward, out hit, 100f, 1 << LayerMask.NameToLayer("Ground")))
                        {
                            cpar.decoratePar.GetComponent<PetBossFireCtrl>().StartMove(hit.point, cpar.speed);
                        }
                        // Clearing the entry makes sure each child is launched only once.
                        decoratePar[i] = null;
                    }
                }
            }
        }

        // Children whose exitTime is later than lifeTime are not launched.
        if (timer >= lifeTime)
        {
            Destroy(gameObject);
        }
    }
}

[System.Serializable]
public class PetSkillParConfig
{
    public Transform decoratePar;
    public float speed = 5;
    public float exitTime = 1.5f;
    public float xOffset = 25;
}
