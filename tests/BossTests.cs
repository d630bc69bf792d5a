/*
 * Exercises the boss fight. Each test builds a scene through Load, then drives it with sword
 * strikes and by advancing the engine clock, and checks animator states, spawned objects and saved
 * data. The boss's animator controller is assembled in code by BritneyController, whose
 * transitions listen to the parameters Phase1, Phase2, Phase2_1, Phase2_2 and Die. The prefabs its
 * behaviours spawn come from the Element and Projectile helpers. Strike, In and Health come from
 * ArenaTests, which the enemy tests share.
 */
using System.Linq;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class BossTests : ArenaTests
    {
        [Fact]
        public void BossFightEndsInTheOutro()
        {
            // Registers an empty Outro scene so the final scene change has something to load; the
            // last assertion checks that it became active.
            Engine.RegisterScene("Outro", () => { });
            Britney britney = LoadArena();

            britney.StartRandomPhase();
            // Each Strike taps Attack and then runs 0.4 s, so every sample is taken after that
            // strike's effects have had game time to run.
            float[] places = Enumerable.Range(0, 9).Select(_ => { Strike(); return britney.transform.position.x; }).ToArray();

            // 1.5 is the start x set in Britney() and also Phase2_2's positions1. 1.2 is
            // Phase2_1's teleport target and also Phase2_2's positions2.
            Assert.Equal(new[] { 1.5f, 1.2f, 1.2f, 1.2f, 1.2f, 1.5f, 1.5f, 1.2f, 1.2f }, places);
            Assert.True(In(britney, "Dead"));
            // The Dead state's BritneyTriggerVFX_SMB triggers the DeathParticles prefab on entry,
            // and the first particle system under the boss must be playing.
            Assert.True(britney.GetComponentsInChildren<ParticleSystem>()[0].isPlaying);
            Assert.Null(Find<Projectile>());
            // The waits add up: FadeIn is expected by 4.2 s after death and the Outro scene by 5.2
            // s. saveData holds values as strings, hence "5".
            Engine.RunSeconds(4.2f);
            Assert.True(Find<HUD>().fadeAC.IsTriggerSet("FadeIn"));
            Assert.Equal("5", GameSaver.saveData["Player_CurrentHealth"]);
            Engine.RunSeconds(1f);
            Assert.Equal("Outro", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void BritneyStartsInARandomFirstPhaseAndMovesOnAfterEnoughDamage()
        {
            Britney britney = LoadArena();

            // The assertion expects both bools after ten calls, so a later call does not clear an
            // earlier chosen phase's bool, and both phases must have been drawn.
            for (int i = 0; i < 10; i++)
                britney.StartRandomPhase();
            Engine.RunFrame();
            Assert.True(britney.entityAC.GetBool("Phase1") && britney.entityAC.GetBool("Phase2"));
            // (-3, 4) is the spawnPos of the SpawnObjectOnEnterSMB that the Phase1 and Phase2
            // states share.
            Assert.Equal(new Vector3(-3f, 4f), Find<Projectile>().transform.position);
            Strike();
            // After one strike the boss is still in Phase1 and a BossElement exists; with
            // healthDiffTilChange 2, the second strike moves it on to Phase2_1.
            BossElement element = Find<BossElement>();
            Assert.NotNull(element);
            Assert.True(In(britney, "Phase1"));
            Strike();
            // Compares with Unity's == so that a destroyed element counts as null; Assert.Null
            // checks the plain reference and would still see the object.
            Assert.True(element == null);
            Assert.True(In(britney, "Phase2_1"));

            // Phase2_1 spawns the orb at (-6, 4). By 1.2 s one projectile exists, and its speed 3
            // and damage 2 are the values Projectile gives the orb's attack prefabs.
            Engine.RunSeconds(1.2f);
            Projectile wave = Assert.Single(Object.FindObjectsOfType<Projectile>());
            Assert.Equal((3f, 2), (wave.speed, wave.damage));
            // After a further 2.5 s there are two projectiles and the orb itself is gone.
            Engine.RunSeconds(2.5f);
            Assert.Equal(2, Object.FindObjectsOfType<Projectile>().Length);
            Assert.Null(Find<BossOrb>());
            // After two NextPhase calls and StopAllPhases, the Phase2_3 bool must be off.
            // DoDamage(20) equals maxHealth, and one frame later no projectile is left.
            britney.NextPhase();
            britney.NextPhase();
            britney.StopAllPhases();
            Assert.False(britney.entityAC.GetBool("Phase2_3"));
            britney.GetComponent<CharacterHealth>().DoDamage(20);
            Engine.RunFrame();
            Assert.Null(Find<Projectile>());
        }

        [Fact]
        public void ElementsFlyTogetherAndMergeIntoOne()
        {
            Load(() =>
            {
                Arena();
                // Two separate elements at x -2 and 2. Within 2 s no BossElement may remain and a
                // single merged BossElementXY must sit between x -1 and 1, around their midpoint
                // 0.
                Object.Instantiate(Element(), new Vector3(-2f, 5f), Quaternion.identity);
                Object.Instantiate(Element(), new Vector3(2f, 5f), Quaternion.identity);
            });

            Engine.RunSeconds(2f);

            Assert.Null(Find<BossElement>());
            Assert.InRange(Assert.Single(Object.FindObjectsOfType<BossElementXY>()).transform.position.x, -1f, 1f);
            // Reloads the same test scene and waits again, so a fresh load must also end with
            // exactly one merged element.
            Load("Test");
            Engine.RunSeconds(2f);
            Assert.Single(Object.FindObjectsOfType<BossElementXY>());
        }

        [Fact]
        public void AcceleratingProjectileWaitsForItsCueThenHurts()
        {
            Load(() =>
            {
                Arena();
                Object.Instantiate(Projectile(null, true), new Vector3(0f, 9f), Quaternion.Euler(0f, 0f, 180f));
            });
            ProjectileAccelerating projectile = Find<ProjectileAccelerating>();

            // Built with p_Accelerating, so it carries ProjectileAccelerating. Until StartMoving
            // it must stay at y 9 with its collider off. After 3 s of movement, one hit has left
            // the player at health 4.
            Engine.RunSeconds(1f);
            Assert.Equal(9f, projectile.transform.position.y);
            Assert.False(projectile.GetComponent<BoxCollider2D>().enabled);
            projectile.StartMoving();
            Engine.RunSeconds(3f);
            Assert.Equal(4, Health());
        }

        /// <summary>
        /// Loads a scene with Arena's floor and the boss, then returns the boss component.
        /// </summary>
        private static Britney LoadArena()
        {
            Load(() =>
            {
                Arena();
                Britney();
            });
            return Find<Britney>();
        }

        /// <summary>
        /// Builds the boss at (1.5, 1) on a kinematic body. Set fills baseAudioSource and returns
        /// the boss, so the same AudioSource also becomes bossAudioSource.
        /// </summary>
        private static void Britney()
        {
            GameObject go = Scenes.New("Britney", null, "Untagged", "Enemies");
            go.transform.position = new Vector3(1.5f, 1f);
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
            go.AddComponent<StaticCharacter2D>();
            Britney britney = go.AddComponent<Britney>();
            britney.spriteRenderer = go.AddComponent<SpriteRenderer>();
            britney.entityAC = go.AddComponent<Animator>();
            britney.entityAC.runtimeAnimatorController = BritneyController();
            britney.Set("baseAudioSource", go.AddComponent<AudioSource>()).bossAudioSource = go.GetComponent<AudioSource>();
            // The strike counts in these tests depend on healthDiffTilChange 2 and maxHealth 20.
            // The heal and damage particle arrays are set empty rather than left null.
            britney.healthDiffTilChange = 2;
            BritneyHealth health = go.AddComponent<BritneyHealth>();
            health.maxHealth = 20;
            health.healParticles = health.damageParticles = new GameObject[0];
        }

        private static RuntimeAnimatorController BritneyController()
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            GameObject orb = Scenes.New("Orb");
            // Each of the orb's two attacks is given a plain projectile prefab to reinstance, so
            // Projectile sets its speed to 3 and damage to 2.
            orb.AddComponent<BossOrb>().attacks = new[] { Projectile(Projectile()), Projectile(Projectile()) };
            BritneyPhase2SMB element = new BritneyPhase2SMB { bossElement = Element(), pos = new Vector3(-4f, 5f) };
            SpawnObjectOnEnterSMB projectiles = new SpawnObjectOnEnterSMB { obj = Projectile(), spawnPos = new Vector3(-3f, 4f), rotation = 180f, useDestroyAfterSeconds = true, destroyAfterSeconds = 1.5f };
            AnimatorState entry = controller.AddState("Entry", 1f, new BritneyEntryPhaseSMB());
            // Phase2_1 teleports the boss to (1.2, 1), spawns the orb prefab at (-6, 4) and reuses
            // the element behaviour.
            AnimatorState phase2_1 = controller.AddState("Phase2_1", 1f, new TeleportOnEnterSMB { newPos = new Vector3(1.2f, 1f) }, new SpawnObjectOnEnterSMB { obj = Engine.MakePrefab(orb), spawnPos = new Vector3(-6f, 4f) }, element);
            // Both first phases share the same projectile and element behaviour instances. Each is
            // entered from Entry by its own bool and left for Phase2_1 on the Phase2_1 parameter.
            foreach (string phase in new[] { "Phase1", "Phase2" })
            {
                AnimatorState first = controller.AddState(phase, 1f, projectiles, element);
                controller.AddTransition(entry, first).If(phase);
                controller.AddTransition(first, phase2_1).If("Phase2_1");
            }
            // Phase2_2 follows Phase2_1. Its lastElement field is filled through Set with a merged
            // element prefab.
            controller.AddTransition(phase2_1, controller.AddState("Phase2_2", 1f, new BritneyPhase2_2SMB { positions1 = new Vector3(1.5f, 1f), positions2 = new Vector3(1.2f, 1f) }.Set("lastElement", Element(true)))).If("Phase2_2");
            // Dead is reached only through this transition with no source state, which fires on
            // Die.
            controller.AddTransition(null, controller.AddState("Dead", 2f, new BritneyTriggerVFX_SMB { particlePrefab = Scenes.ParticlePrefab("DeathParticles"), triggerOnEnter = true })).If("Die");
            return controller;
        }

        /// <summary>
        /// p_Merged picks BossElementXY. Otherwise the result is a BossElement whose bossElementXY
        /// is a separate merged prefab built by a recursive call. Both kinds get Idle and Move
        /// states, with Move entered on MoveToTarget.
        /// </summary>
        private static GameObject Element(bool p_Merged = false)
        {
            GameObject go = Scenes.New("Element", null, "BossElement");
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            go.AddComponent<BoxCollider2D>().size = new Vector2(6f, 6f);
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            go.AddComponent<Character2D>();
            Entity element = p_Merged ? go.AddComponent<BossElementXY>() : go.AddComponent<BossElement>();
            element.entityAC = go.AddComponent<Animator>();
            RuntimeAnimatorController controller = element.entityAC.runtimeAnimatorController = new RuntimeAnimatorController();
            controller.AddTransition(controller.AddState("Idle"), controller.AddState("Move", 1f, new BossElementMoveSMB())).If("MoveToTarget");
            if (!p_Merged)
                ((BossElement)element).bossElementXY = Element(true);
            return Engine.MakePrefab(go);
        }

        /// <summary>
        /// Given p_Reinstanced, the projectile holds that prefab and gets speed 3 and damage 2;
        /// otherwise those fields keep the component's defaults.
        /// </summary>
        private static GameObject Projectile(GameObject p_Reinstanced = null, bool p_Accelerating = false)
        {
            GameObject go = Scenes.New("Projectile");
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            Projectile projectile = p_Accelerating ? go.AddComponent<ProjectileAccelerating>() : go.AddComponent<Projectile>();
            if (p_Reinstanced != null)
            {
                projectile.projectilePrefab = p_Reinstanced;
                projectile.speed = 3f;
                projectile.damage = 2;
            }
            return Engine.MakePrefab(go);
        }
    }
}
