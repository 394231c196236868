/*
 * Runs the opening cutscene of a run. It disables the main camera, plays the player's start
 * animation and a cutscene clip, then starts the game or a pending story. Afterwards it eases the
 * cutscene camera onto the follow camera before restoring the main camera and the level UI.
 * StartCG begins the sequence, PlayCG sets tweenCamera so Update drives the blend, and EndCG
 * finishes by destroying the cutscene camera. The class also chooses which start scene is active
 * and which start road is shown, rebuilding the chosen road's mesh.
 */
using System.Collections;
using UnityEngine;

public class StartCGCtrl : MonoBehaviour
{
    public static StartCGCtrl Instance;
    public Animation anim;
    public AnimationClip CGAnim;
    public Transform camTarget;
    public AnimationClip camTargetAnim;
    public Camera startCamera;
    private Camera mainCamera;
    private float upTime;
    [HideInInspector]
    public GameObject[] startScene;

    public SegmentGeneratorEditorBehavior[] startRoads;
    public void Awake()
    {
        Instance = this;
        // Every start road begins inactive. CreateStartRoadModel later enables only the selected
        // one.
        if(startRoads!=null)
        {
            for(int i=0;i< startRoads.Length;i++)
            {
                if(startRoads[i]!=null) startRoads[i].gameObject.SetActive(false);
            }
        }
    }
    public void SetStartScene(int sceneID)
    {
        // sceneID is one-based and must exceed 1, so ID 1 leaves all scenes as they are. With
        // three scenes, ID 2 activates only index 1.
        if(startScene!=null&&sceneID>1&&sceneID<=startScene.Length)
        {
            for(int i=0;i<startScene.Length;i++)
            {
                startScene[i].SetActive(i==sceneID-1);
            }
        }
    }
    public void StartCG()
    {
        StartCoroutine("PlayCG");
    }

    private IEnumerator PlayCG()
    {
        mainCamera = Camera.main;
        mainCamera.enabled = false;

        PlayerControl.Instance.playerAnimCtrl.PlayStartAnim();
        PlayerControl.Instance.playerModelCtrl.UnloadWeapon();

        anim.Play(CGAnim.name);
        // Waits one frame after starting the clip before hiding the loading panel.
        yield return 1;
        if (UIManager.instance != null)
        {
            UIManager.instance.HidePanel(PanelNames.LoadGameScene, true);
        }
        // Waits for the whole clip to finish before the game or story starts.
        yield return new WaitForSeconds(anim[CGAnim.name].length);
        // The stage's story, when it has one not yet told, comes before the race.
        if (!StoryManager.instance.IsShowStoryPanelBegin(GameControl.Instance.StartGame))
            GameControl.Instance.StartGame();
        // From here Update blends the start camera onto the follow camera instead of aiming at
        // camTarget.
        tweenCamera = true;
        // Parenting makes the local position and rotation relative to the follow camera. Lerping
        // them toward zero and identity therefore converges on it.
        startCamera.transform.parent = CameraFollow.Instance.transform;
        startCamera.backgroundColor = mainCamera.backgroundColor;
    }

    bool tweenCamera = false;
    private void Update()
    {
        if (tweenCamera)
        {
            upTime += Time.deltaTime;
            // A frame-scaled lerp closes a fraction of the remaining gap each frame, so the motion
            // eases out instead of taking a fixed time.
            startCamera.transform.localPosition = Vector3.Lerp(startCamera.transform.localPosition, Vector3.zero, Time.deltaTime * 3f);
            startCamera.transform.localRotation = Quaternion.Lerp(startCamera.transform.localRotation, Quaternion.identity, Time.deltaTime * 3f);
            startCamera.fov = Mathf.Lerp(startCamera.fov,mainCamera.fov, Time.deltaTime*5);
            // Ends once the camera is within about 0.32 units (squared distance under 0.1) or
            // after 5 seconds, whichever comes first.
            if (startCamera.transform.localPosition.sqrMagnitude < 0.1f||upTime>5)
            {
                EndCG();
            }
        }
        else
        {
            // Before the blend, the start camera turns to face camTarget every frame.
            if (startCamera!=null&&camTarget!=null) startCamera.transform.LookAt(camTarget);
        }
    }
    public void EndCG()
    {
        tweenCamera = false;
        mainCamera.enabled = true;
        SkillManager.Instance.canUseSkill = true;
        PlayerControl.Instance.playerModelCtrl.CheckWeapon();
        ShowGameUI();
        // Once the camera is destroyed, the null check in Update skips the LookAt.
        Destroy(startCamera.gameObject);
    }

    void ShowGameUI()
    {
        if (UIManager.instance != null)
        {
            if (GameControl.Instance.isLevelMode && !TutorialManager.Instance.IsTutorial)
            {
                 if (LevelModelManager.Instance != null)
                 {
                     LevelModelManager.Instance.InitLevelModelUI();
                 }
            }
        }
    }
    public void CreateStartRoadModel(int id)
    {
        if (startRoads == null) return;
        // id is one-based: id 2 enables startRoads[1] and disables every other road.
        if(id-1< startRoads.Length)
        {
            for(int i=0;i< startRoads.Length;i++)
            {
                if(i==id-1)
                {
                    if(startRoads[i]!=null)
                    {
                        startRoads[i].gameObject.SetActive(true);
                        Transform model = startRoads[i].transform.Find("model");
                     
                        if(model)
                        {
                            // Removed immediately rather than at the end of the frame, so an old
                            // and a new model child never coexist under the road.
                            DestroyImmediate(model.gameObject);
                        }
                        model = new GameObject("model").transform;
                        model.parent = startRoads[i].transform;
                        model.localPosition = Vector3.zero;
                        model.localRotation = Quaternion.identity;
                        model.localScale = Vector3.one;
                        // The segments are built under a child with an identity local transform,
                        // so they sit in the road's own space.
                        RoadBakingTools.CreateSegments(startRoads[i].segmentGenerator, model);
                    }
                }
                else
                {
                    if(startRoads[i]!=null) startRoads[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
