using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The pet skill from the HUD's PetSkill button: the pet bought on the pet screen goes on board,
// runs beside the player on stage 5 (Pets/Prefab/Pet_Game_1) and fires its skill's fireballs
// (Pets/Skill/Fireball_1); their count and the button's cooldown follow the pet's level.
public class PetSkillTests
{
    [Fact]
    public void The_pet_on_board_fires_its_skills_shots_on_stage_five_and_cools_down_by_its_level()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // bought with coins, it goes on board at once; then raised to level 7, the second tier:
            // the levels with coins, the evolution with diamonds
            ItemManager.instance.AddItem(ItemID.Coin, 3000);
            ItemManager.instance.AddItem(ItemID.Diamond, 10);
            PetChooseUI.Show(31);
            Play.Press("PetChoosePanel/BtnBuy");
            for (int i = 0; i < 4; i++) { Play.Press("PetChoosePanel/Upgrade"); play.Run(2f); }
            Play.Press("PetChoosePanel/BtnEvo");
            play.Run(2f);
            Play.Press("PetChoosePanel/Upgrade");
            play.Run(2f);
            Assert.Equal(7, ItemManager.instance.GetItem(31).Level);
            Play.Press("PetChoosePanel/Close");

            play.Enter(5);
            PlayerPrefs.SetInt("IsTutorial", 0);
            Play.RunUntil(() => SkillManager.Instance != null && SkillManager.Instance.canUseSkill);
            Assert.Equal(PlayerControl.Instance.playerContainer.transform, PetModelController.instance.transform.parent);
            GameRunUI hud = UIManager.instance.GetPanel(PanelNames.GameRun).GetComponent<GameRunUI>();
            Assert.True(hud.PetSkillBtn.activeSelf);
            Healthy healthy = PlayerControl.Instance.character.healthy;
            int full = healthy.HealthyValue;

            hud.PetSCItem.GetComponent<Button>().onClick.Invoke();
            Assert.True(SkillManager.Instance.isPetSkilling);
            // the role skill waits while the pet's plays
            Assert.False(LTUIInterface.instance.mInf.IsCanUsePlayerSkill());
            // the cooldown at level 7: 20 s less 0.5 a level above the first
            Assert.Equal("17", hud.PetSCItem.cdText.text);

            // tier 2: four shots (3 + 1), one every 0.2 s, then the skill ends
            play.Run(0.7f);
            Assert.Equal(4, Object.FindObjectsOfType<CleanObstacleItem>().Length);
            play.Run(0.2f);
            Assert.False(SkillManager.Instance.isPetSkilling);

            // the shots cleared the middle lane's stone (z 75); each flies the skill's 2 s
            Play.RunUntil(() => PlayerControl.Instance.transform.position.z > 80f);
            Assert.Equal(full, healthy.HealthyValue);
            play.Run(1.5f);
            Assert.Empty(Object.FindObjectsOfType<CleanObstacleItem>());
            Assert.True(hud.PetSCItem.IsCd());
            Play.AssertNoExceptions();
        }
    }
}
