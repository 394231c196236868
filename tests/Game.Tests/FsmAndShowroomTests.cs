using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// A monster's attack as an action of its PlayMakerFSM (AttackLogic); the mech showroom
// that the mech preview opens (ArmorInfoPanel → RowingUIGameInterface.PreViewMechWeapon →
// MechPreViewController).
public class FsmAndShowroomTests
{
    // the level's player as the game scene has it: tagged Player, its attack control set
    static PlayerControl Player()
    {
        GameObject go = new GameObject("Player");
        go.tag = "Player";
        go.AddComponent<Character>();
        PlayerControl player = go.AddComponent<PlayerControl>();
        PlayerAttackCtrl attack = go.AddComponent<PlayerAttackCtrl>();
        player.attackCtrl = attack;
        return player;
    }

    // a monster prefab as the editor makes it: MonsterControl, its model with the attack clip, its
    // HP bar, and an FSM "待机" → (ATTACK) "攻击" (AttackLogic on the model at the FSM's "目标")
    // → (ATTACK_DONE) "待机"; the editor's machine is built in code (views hold no FSM states)
    static GameObject MonsterPrefab(int attackTimes, string target = "目标")
    {
        GameObject prefab = new GameObject("Monster_1");
        prefab.SetActive(false);
        GameObject model = new GameObject("Model");
        model.transform.SetParent(prefab.transform);
        Animation anim = model.AddComponent<Animation>();
        anim.clip = new AnimationClip { name = "attack", length = 1f };
        MonsterControl monster = prefab.AddComponent<MonsterControl>();
        monster.monsterTrans = model.transform;
        GameObject bar = new GameObject("HPBar");
        bar.transform.SetParent(prefab.transform);
        monster.HPBar = bar.AddComponent<HPBarCtrl>();
        EngineLoop.FillUnsetReferences(prefab);

        PlayMakerFSM fsm = prefab.AddComponent<PlayMakerFSM>();
        fsm.AddVariable(new FsmGameObject("目标"));
        fsm.AddVariable(new FsmFloat("攻击力"));
        fsm.AddState("待机");
        fsm.AddState("攻击", new AttackLogic
        {
            gameObject = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = model },
            targetObject = new FsmGameObject(target),
            attackAnimName = "attack",
            attackType = MonsterAttakType.近战攻击,
            damage = new FsmFloat("攻击力"),
            attackTimes = attackTimes,
            AfterAllAttackEvent = new FsmEvent("ATTACK_DONE"),
        });
        fsm.AddTransition("待机", "ATTACK", "攻击");
        fsm.AddTransition("攻击", "ATTACK_DONE", "待机");
        return prefab;
    }

    // as ObstacleGroup.ShowMonsterByInfo sets up a monster that SpawnManager's pool instantiates
    static MonsterControl Spawn(GameObject prefab, int attackforce)
    {
        GameObject monsterObj = Object.Instantiate(prefab);
        monsterObj.SetActive(true);
        MonsterControl monster = monsterObj.GetComponent<MonsterControl>();
        monster.attackforce = attackforce;
        monster.Init(null, null, 0);
        return monster;
    }

    [Fact]
    public void A_monster_attack_in_its_fsm_hurts_the_player_plays_the_clip_and_moves_on()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            PlayerControl player = Player();
            Master.GameState = GameState.Running;
            var hurts = new List<float>();
            GameEventDispatcher.addListener(CharacterGetHurtEvent.Name, (s, e) => hurts.Add(((CharacterGetHurtEvent)e).damage));

            MonsterControl monster = Spawn(MonsterPrefab(2), 3);
            play.Run(0.1f);
            PlayMakerFSM fsm = monster.GetComponent<PlayMakerFSM>();
            Assert.Equal("待机", fsm.ActiveStateName);
            Assert.Same(player.gameObject, fsm.FsmVariables.FindFsmGameObject("目标").Value);

            fsm.SendEvent("ATTACK");
            Assert.True(monster.monsterTrans.GetComponent<Animation>().IsPlaying("attack"));
            play.Run(0.5f);
            Assert.Equal(new[] { 3f }, hurts.ToArray());
            Assert.Equal("攻击", fsm.ActiveStateName);
            play.Run(1.5f);
            Assert.Equal(new[] { 3f, 3f }, hurts.ToArray());
            Assert.Equal("待机", fsm.ActiveStateName);

            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void An_attack_without_a_target_hits_the_player_on_every_entry_and_a_shield_holds_it_off()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            PlayerControl player = Player();
            Master.GameState = GameState.Running;
            int hurts = 0;
            GameEventDispatcher.addListener(CharacterGetHurtEvent.Name, (s, e) => hurts++);
            // the action's target left unset (AttackLogic.cs:159): the player, also when the state
            // is entered again
            PlayMakerFSM fsm = Spawn(MonsterPrefab(1, ""), 1).GetComponent<PlayMakerFSM>();
            play.Run(0.1f);
            fsm.SendEvent("ATTACK");
            play.Run(1f);
            Assert.Equal("待机", fsm.ActiveStateName);
            fsm.SendEvent("ATTACK");
            play.Run(0.5f);
            Assert.Equal(2, hurts);

            // while the player shields, the hit waits
            player.attackCtrl.isShield = true;
            play.Run(1f);
            fsm.SendEvent("ATTACK");
            play.Run(0.5f);
            Assert.Equal(2, hurts);
            Assert.Equal("攻击", fsm.ActiveStateName);
            player.attackCtrl.isShield = false;
            play.Run(0.1f);
            Assert.Equal(3, hurts);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void The_mech_preview_opens_the_showroom_with_the_mech_at_its_stages()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // ProjectControl registers the game side (RowingUIGameInterface); the start creates it
            // only with the game scene, so the menu's preview finds none before a level is played
            new GameObject("ProjectControl").AddComponent<ProjectControl>();
            // as MainUI's mech button, then the mech screen's preview button do
            ArmorUpgradePanel.Show(1100);
            play.Run(0.1f);
            ArmorUpgradePanel.instance.transform.Find("PreviewBtn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            play.Run(0.5f);
            MechPreViewController room = MechPreViewController.instance;
            // at stage 1: stages 1 and 2 left and right
            Assert.False(room.MechContainerCenter.gameObject.activeSelf);
            Assert.Equal("Mech1(Clone)", room.MechContainerLeft.GetChild(0).name);
            Assert.Equal("Mech1(Clone)", room.MechContainerRight.GetChild(0).name);
            // the model stand steps to its next model
            Transform stand = room.transform.Find("Show");
            stand.Find("Next").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.False(stand.Find("Model1").gameObject.activeSelf);
            Assert.True(stand.Find("Model2").gameObject.activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
