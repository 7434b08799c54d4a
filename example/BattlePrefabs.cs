using System.Collections.Generic;
using System.Linq;
using SmoothMoves;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The placeholder assets a fight loads from Resources: role bodies ("GamePrefabs/prb&lt;anim&gt;GO") and their bone
/// animations ("...BA", every clip the code plays with the user triggers it waits for, and a trigger "collider" bone),
/// effects, bullets, traps, the black cloud, the tutorial and story panels, hero textures and battle sounds.
/// Sizes are scene units (pixels); a role's pivot stands on the ground line y = 240.
/// </summary>
public static class BattlePrefabs
{
    public const string Dir = "GamePrefabs/";

    /// <summary>MonsterData.MonsterANam values the code and data use: LV1..LV6 x Melee, Remote, Magic, BOSS, Bravo.</summary>
    public static readonly string[] MonsterAnims =
        (from lv in Enumerable.Range(1, 6) from kind in new[] { "Melee", "Remote", "Magic", "BOSS", "Bravo" } select "LV" + lv + kind).ToArray();

    // Clip lengths in seconds; a trigger at the length fires on the clip's last frame.
    const float AttackLength = 0.6f, HurtLength = 0.3f, DieLength = 1f, SkillLength = 0.8f, FxLength = 0.4f;

    public static void Register()
    {
        // the hero
        Prefab(Dir + "prbHeroGO", go => Body(go, "Player", 120, 200));
        Prefab(Dir + "prbHeroBA", HeroBA);

        // the shelter tower of defense and boss levels; the code never places it, so the prefab carries its position
        Prefab(Dir + "prbTowerGO", go =>
        {
            go.transform.position = new Vector3(BattleScenes.TowerX, BattleScenes.GroundY, 0);
            Body(go, "Tower", 100, 500); // narrow, so a ranged monster that has it in range stands inside the walls
        });
        for (int i = 1; i <= 5; i++) Prefab(Dir + "prbTowerBA" + i.ToString("D2"), TowerBA);

        // monsters, their bullets and the magic trap
        foreach (var anim in MonsterAnims)
        {
            Prefab(Dir + "prb" + anim + "GO", MonsterGO);
            bool boss = anim.EndsWith("BOSS");
            Prefab(Dir + "prb" + anim + "BA", go => MonsterBA(go, boss));
        }
        for (int i = 1; i <= 6; i++) Prefab(Dir + "prbLV" + i + "RemoteAttack", BulletPrefab);
        Prefab(Dir + "prbMagicAttackEffect", go =>
        {
            var ba = Anim(go);
            foreach (var anim in MonsterAnims) TrapClip(ba, anim + "Attack");
            Bone(go, new Vector3(0, 100, 0), new Vector3(300, 200, 400));
        });

        // effects played once by BoneAnimEffectEmitter (prbMonsterEffect also hosts the boss traps)
        Effect("prbAttackHitEffect", "heroHitted", "monsterHitted", "towerhitted", "baoji", "explosion", "LV1BOSS", "LV1Remote", "LV5Remote");
        Prefab(Dir + "prbOtherAnimation", go =>
        {
            var ba = Anim(go, "flash");
            ba.AddClip("Tombstone", 1f, WrapMode.Loop); // stays on a reviving monster until it revives
            ba.AddClip("fire", 1f, WrapMode.Loop);      // the burning tower keeps burning
        });
        Effect("prbHeroEffect", "relive");
        Effect("prbHeroSkillEffect", "skill02_00", "skill02_01", "skill02_02");
        foreach (var lv in new[] { 1, 2, 4, 5 }) Effect("prbHeroSkillEffect_01_lv" + lv, "skill01");
        foreach (var lv in new[] { 2, 3 }) Effect("prbHeroSkillEffect_02_lv" + lv + "_00", "skill02_00");
        foreach (var lv in new[] { 3, 4, 5 }) Effect("prbHeroSkillEffect_02_lv" + lv + "_01", "skill02_01");
        for (int lv = 1; lv <= 5; lv++)
        {
            Effect("prbHeroSkillEffect_03_lv" + lv, "skill03");
            Effect("prbHeroSkillEffect_04_lv" + lv, "skill04");
        }
        Prefab(Dir + "prbMonsterEffect", go =>
        {
            var ba = Anim(go, "bossskill_03_01", "bossskill_04_01", "bossskill_04_02_00", "bossskill_05_01", "bossskill_05_03");
            TrapClip(ba, "bossskill_04_02_01");
            TrapClip(ba, "bossskill_05_02");
            Bone(go, new Vector3(0, 100, 0), new Vector3(300, 200, 400));
        });

        // level hazards of offense levels (chapters 2-5)
        Prefab(Dir + "prbThorn", go => Hazard(go, "Thorn"));
        Prefab(Dir + "prbAnimaltrap", go => Hazard(go, "Animaltrap"));
        Prefab(Dir + "prbStone", go =>
        {
            Anim(go).AddClip("stone", 1f, WrapMode.Loop);
            Trigger(go, new Vector3(0, 75, 0), new Vector3(150, 150, 400));
            var rb = go.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.isKinematic = true; // moved by Chapter4Offense, not by physics
        });
        Prefab(Dir + "prbBlackCloudGO", go => Body(go, null, 160, 200));
        Prefab(Dir + "prbBlackCloudBA", go =>
        {
            var ba = RoleClips(go, false);
            ba.AddClip("attack", AttackLength, WrapMode.Once,
                ("before_collide", 0f), ("flash", 0.2f), ("after_collide", 0.35f), ("attack_end", AttackLength));
            Bone(go, new Vector3(-130, 110, 0), new Vector3(260, 220, 400));
        });

        // panels put under "Anchor": the in-level tutorial (teachHelper, as in the ready scene) and the story
        Prefab(Dir + "PanelTeach", MenuScenes.BuildTeach);
        Prefab(Dir + "PanelPlot", PanelPlot);

        // hero textures (SpawnPlayer loads armor_<id> and weapon_<id> of the equipped items; Player the weapon glow)
        for (int i = 1; i <= 20; i++)
        {
            Asset<Texture2D>("armor_" + i.ToString("D3"));
            Asset<Texture2D>("weapon_" + i.ToString("D3"));
        }
        Asset<Texture2D>("weapon effect 00-05New");
        Asset<Texture2D>("weapon effect 06-10New");

        foreach (var s in Sounds().Distinct().Where(s => !MenuScenes.Sounds.Contains(s))) Asset<AudioClip>("SoundClips/" + s);
    }

    /// <summary>Sound names the roles' sound tables name (Character.SetupAllSound), beyond the menus' list.</summary>
    static IEnumerable<string> Sounds()
    {
        foreach (var who in MonsterAnims.Where(a => !a.EndsWith("BOSS")).Append("BOSS"))
            foreach (var what in new[] { "hurt", "hit", "attack", "die" })
                yield return "snd_" + who + "_" + what;
        foreach (var s in new[] { "snd_monster_hit", "snd_Player_hurt", "snd_Player_die", "snd_tower_die" }) yield return s;
    }

    // ------------------------------------------------------------------ bodies

    /// <summary>A role's body: BoxCollider from the ground line up, Rigidbody, layer Role (Role adds RolePhysics itself).</summary>
    static void Body(GameObject go, string tag, float width, float height)
    {
        go.layer = LayerMask.NameToLayer("Role");
        if (tag != null) go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, height / 2 - 10, 0); // the pivot sits 10 above the box bottom: rays along the ground line hit it
        box.size = new Vector3(width, height, 200);
        go.AddComponent<Rigidbody>();
    }

    static void MonsterGO(GameObject go)
    {
        Body(go, null, 120, 200);
        Make("FirePoint", go).transform.localPosition = new Vector3(-60, 120, 0); // where Bullet.Fire starts a bullet
    }

    static void BulletPrefab(GameObject go)
    {
        go.AddComponent<Renderer>();
        go.AddComponent<Rigidbody>();
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(40, 40, 400);
    }

    // ------------------------------------------------------------------ bone animations

    /// <summary>A BoneAnimation with the given clips, each played once with "&lt;clip&gt;_end" on its last frame.</summary>
    static BoneAnimation Anim(GameObject go, params string[] onceClips)
    {
        var ba = go.AddComponent<BoneAnimation>();
        foreach (var c in onceClips) ba.AddClip(c, FxLength, WrapMode.Once, (c + "_end", FxLength));
        return ba;
    }

    /// <summary>The trigger bone: a trigger BoxCollider on a child named "collider" (local box, facing left = -x).</summary>
    static void Bone(GameObject go, Vector3 center, Vector3 size)
    {
        var box = Make("collider", go).AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = center;
        box.size = size;
    }

    static void Trigger(GameObject go, Vector3 center, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = center;
        box.size = size;
    }

    /// <summary>A trap clip: collects bone hits from its first frame, then ends ("&lt;clip&gt;_end" sends the trap back to the pool).</summary>
    static void TrapClip(BoneAnimation ba, string clip)
    {
        ba.AddClip(clip, 0.6f, WrapMode.Once, ("before_collide", 0f), ("after_collide", 0.4f), (clip + "_end", 0.6f));
    }

    /// <summary>stand and run loop; hurt ends with hurt_end (clears Break); die ends with die_end (back to the pool, or revive).</summary>
    static BoneAnimation RoleClips(GameObject go, bool shakes)
    {
        var ba = go.AddComponent<BoneAnimation>();
        ba.AddClip("stand", 1f, WrapMode.Loop);
        if (shakes) ba.AddClip("run", 0.8f, WrapMode.Loop, ("move_shake", 0.4f)); // heavy steps shake the camera
        else ba.AddClip("run", 0.8f, WrapMode.Loop);
        ba.AddClip("hurt", HurtLength, WrapMode.Once, ("hurt_end", HurtLength));
        ba.AddClip("die", DieLength, WrapMode.Once, ("die_end", DieLength));
        return ba;
    }

    /// <summary>A melee swing: hits are collected from the first frame (before_collide) and dealt at after_collide.</summary>
    static void AttackClip(BoneAnimation ba, params (string tag, float time)[] extra)
    {
        var triggers = new List<(string, float)> { ("before_collide", 0f), ("attack_sound01", 0.15f), ("after_collide", 0.35f), ("attack_end", AttackLength) };
        triggers.AddRange(extra);
        ba.AddClip("attack", AttackLength, WrapMode.Once, triggers.ToArray());
    }

    static void HeroBA(GameObject go)
    {
        var ba = RoleClips(go, false);
        AttackClip(ba);
        ba.AddClip("roll", 0.5f, WrapMode.Once, ("roll_end", 0.5f));
        // assault: a looping dash (the chant) until the strike, which hits each enemy once (InstantOnce)
        ba.AddClip("skill 02_00", 1f, WrapMode.Loop, ("skill 02_00_end", 1f));
        foreach (var lv in new[] { "lv1", "lv4", "lv5" })
        {
            string strike = "skill 02_01_" + lv;
            ba.AddClip(strike, 0.4f, WrapMode.Once, ("before_collide", 0f), ("after_collide", 0.3f), (strike + "_end", 0.4f));
            // earthquake: jump forward, land on frame 10 (effects and shake; the only trigger on that frame), then the hit
            string quake = "skill 03_" + lv;
            ba.AddClip(quake, 0.7f, WrapMode.Once, ("before_collide", 0f), ("skill 03_startJump", 0.1f), ("skill 03_endJump", 0.3f),
                ("skill 03_land", 10f / BoneAnimation.FramesPerSecond), ("after_collide", 0.5f), (quake + "_end", 0.7f));
        }
        // tornado: three collide windows
        ba.AddClip("skill 04", 1.2f, WrapMode.Once, ("before_collide", 0f), ("after_collide", 0.3f), ("before_collide", 0.4f),
            ("after_collide", 0.7f), ("before_collide", 0.8f), ("after_collide", 1.1f), ("skill 04_end", 1.2f));
        Bone(go, new Vector3(-110, 110, 0), new Vector3(220, 220, 400));
        ba.mMaterials = new Material[4]; // armour, weapon, armour, weapon glow (Player.Init sets their textures)
        for (int i = 0; i < 4; i++) ba.mMaterials[i] = new Material { name = "material" + i };
    }

    static void MonsterBA(GameObject go, bool boss)
    {
        var ba = RoleClips(go, boss);
        // one swing for every kind: melee hits with the bone, ranged ones fire at remote_fire, magic ones drop a trap at magic_fire
        AttackClip(ba, ("remote_fire", 0.2f), ("magic_fire", 0.2f));
        // boss skills (ManaSuck skill00, AdvReflect/SoulTrap skill01, ImpactWave/Thunderbolt skill02, IcyWind skill03, ThunderClap skill)
        ba.AddClip("skill00", SkillLength, WrapMode.Once, ("before_collide", 0f), ("after_collide", 0.5f), ("skill00_end", SkillLength));
        ba.AddClip("skill01", SkillLength, WrapMode.Once, ("magic_fire", 0.1f), ("skill01_end", SkillLength));
        ba.AddClip("skill02", SkillLength, WrapMode.Once, ("before_collide", 0f), ("skill02_effect", 0.2f), ("after_collide", 0.5f), ("skill02_end", SkillLength));
        ba.AddClip("skill03", SkillLength, WrapMode.Once, ("magic_fire", 0.1f), ("skill03_end", SkillLength));
        ba.AddClip("skill", SkillLength, WrapMode.Once, ("before_collide", 0f), ("skill_effect", 0.2f), ("after_collide", 0.5f), ("skill_end", SkillLength));
        Bone(go, new Vector3(-130, 110, 0), new Vector3(260, 220, 400));
    }

    static void TowerBA(GameObject go)
    {
        var ba = go.AddComponent<BoneAnimation>();
        ba.AddClip("tower00_00", 1f, WrapMode.Loop);                                  // above half HP
        ba.AddClip("tower00_01", HurtLength, WrapMode.Once, ("tower00_01_end", HurtLength));
        ba.AddClip("tower01_00", 1f, WrapMode.Loop);                                  // half HP or less
        ba.AddClip("tower01_01", HurtLength, WrapMode.Once, ("tower01_01_end", HurtLength));
        ba.AddClip("tower02_00", DieLength, WrapMode.Once);                           // destroyed
    }

    static void Effect(string name, params string[] clips)
    {
        Prefab(Dir + name, go => Anim(go, clips));
    }

    /// <summary>Thorns and animal traps: idle clip "&lt;clip&gt;_0", the snap "&lt;clip&gt;" (each role hit once), a root trigger that
    /// notices the hero stepping on it, and the trigger bone.</summary>
    static void Hazard(GameObject go, string clip)
    {
        var ba = go.AddComponent<BoneAnimation>();
        ba.AddClip(clip + "_0", 1f, WrapMode.Loop);
        ba.AddClip(clip, 0.6f, WrapMode.Once, ("before_collide", 0f), ("after_collide", 0.4f), (clip + "_end", 0.6f));
        Trigger(go, new Vector3(0, 50, 0), new Vector3(150, 100, 400));
        Bone(go, new Vector3(0, 60, 0), new Vector3(160, 120, 400));
    }

    /// <summary>The story panel shown at the start of each map's first level and after its boss: plotHelper on a child
    /// (it destroys its parent, as teachHelper does); btnContinue sends plotContinue.</summary>
    static void PanelPlot(GameObject root)
    {
        var panel = Make("PanelPlot", root);
        panel.AddComponent<plotHelper>().LabelPlot = Make("LabelPlot", panel).AddComponent<UILabel>();
        Make("btnContinue", panel).AddComponent<UIButton>();
    }
}
