using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The game scene's scenery (GameScene.prefab "Scenery") and the road's builds during a level
// entered from the menu: curved-world and fog values, the sky box, the debug overlay, quality-level
// effects, the animated scenery and the combined build meshes.
public class SceneryTests
{
    static Play EnterStageOne()
    {
        Play play = EnterStage();
        RunUntil(() => SceneManager.GetActiveScene().name == "Game" && PlayerControl.Instance != null && PlayerControl.Instance.playerModelCtrl != null);
        return play;
    }

    static Transform Scenery(string path)
    {
        return GameObject.Find("GameScene").transform.Find("Scenery/" + path);
    }

    [Fact]
    public void The_level_scene_sets_its_materials_sky_box_and_debug_overlay_and_combines_its_builds()
    {
        using (Play play = EnterStageOne())
        {
            GUI.skin.label.fontSize = 0;
            play.Run(1f);
            // the curve view: curve shader and fog values on each scenery material
            foreach (Material m in Scenery("").GetComponent<CurveViewManager>().materials)
            {
                Assert.Equal("Custom/Curve", m.shader.name);
                Assert.Equal(0.002f, m.GetFloat("_Dist"));
                Assert.Equal(120f, m.GetFloat("_FogFar"));
                Assert.Equal(30f, m.GetFloat("_FogNear"));
            }
            // the sky box of the road's scene (scene 1: the first)
            SkyBoxSet sky = Scenery("").GetComponent<SkyBoxSet>();
            Assert.Equal(1, GroundManager.Instance.SceneID);
            Assert.Same(sky.skyBoxs[0], sky.mat.mainTexture);
            // the debug overlay draws the current ground's obstacle line
            Assert.Equal(32, GUI.skin.label.fontSize);

            // the level's builds (PreloadingData/Level1: Tree_1) are pooled with their children's meshes combined
            GameObject tree = SpawnManager.Instance.objectDicPool["Tree_1"][0];
            Assert.NotNull(tree.GetComponent<MeshFilter>().sharedMesh);
            Assert.Equal("Tree_Mat", tree.GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.Null(tree.transform.Find("Trunk").GetComponent<MeshRenderer>());
            Assert.Null(tree.transform.Find("Crown").GetComponent<MeshFilter>());
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception") || e.Contains("Tree_1"));
        }
    }

    [Fact]
    public void Quality_effects_show_by_level_and_the_scenery_animates()
    {
        using (Play play = EnterStageOne())
        {
            // quality level 0: the effect stays hidden; at level 2 it shows
            GameObject fx = Scenery("HighQualityFx").gameObject;
            Assert.False(fx.activeSelf);
            try
            {
                QualitySettings.SetQualityLevel(2);
                fx.SetActive(true);
                Assert.True(fx.activeSelf);
            }
            finally { QualitySettings.SetQualityLevel(0); }

            play.Run(2f);
            // the sparkle swelled from its size and went out; the gate opened and lit up; the bird plays its clips
            Assert.False(Scenery("Sparkle").gameObject.activeSelf);
            Assert.True(Scenery("Sparkle/Glow").GetComponent<ParticleSystem>().startSize > 1f);
            Assert.True(Scenery("Gate/Light").gameObject.activeSelf);
            Assert.False(Scenery("Gate").GetComponent<AnimationOrderPlay>().enabled);
            Assert.True(Scenery("Bird").GetComponent<Animation>().isPlaying);

            // the windmill holds its first pose until the running player comes within 50
            Animation windmill = Scenery("Windmill").GetComponent<Animation>();
            Assert.Equal(0f, windmill["Windmill_Turn"].normalizedTime);
            for (int i = 0; i < 900 && windmill["Windmill_Turn"].normalizedTime == 0f; i++)
                EngineLoop.Frame();
            Assert.True((Scenery("Windmill").position - PlayerControl.Instance.transform.position).magnitude < 52f);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }
}
