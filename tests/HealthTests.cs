/*
 * Health tests cover the player being hurt by enemies, spikes and pits, the healthbar's points and
 * particles, healpack drops, and respawn at a checkpoint or spawnpoint. Each test builds or loads
 * a scene, drives input by frames, then asserts on health, position, animator triggers and time
 * scale.
 */
using System.Linq;
using System.Threading;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HealthTests : GameTest
    {
        [Fact]
        public void CrawlerHurtsAndKnocksBackThePlayerWhoFlashesOnTheHealthbarAndHud()
        {
            Load("Tutorial");
            PlayerHealth health = Player.GetComponent<PlayerHealth>();
            Engine.SetAxis("Horizontal", 1f);
            // Walks right until the first hit lands or 300 frames pass, so the x recorded next is
            // the position at the moment of the hit.
            for (int frame = 0; frame < 300 && health.Health == 5; frame++)
                Engine.RunFrame();
            Engine.SetAxis("Horizontal", 0f);
            float hitAt = Player.transform.position.x;
            // Fifteen alpha samples are taken so both the fully hidden and fully shown states of
            // the flash can be seen.
            float[] alpha = new float[15];
            for (int frame = 0; frame < 15; frame++)
            {
                Engine.RunFrame();
                alpha[frame] = Player.spriteRenderer.color.a;
            }

            Assert.Equal(4, health.Health);
            Assert.Equal(new[] { true, true, true, true, false }, Healthy());
            // Expected knockback pushes the player back left by more than one unit and off the
            // ground.
            Assert.True(Player.transform.position.x < hitAt - 1f && !Player.char2D.IsGrounded);
            Assert.Contains(0f, alpha);
            Assert.Contains(1f, alpha);
            Assert.True(Find<HUD>().fadeAC.IsTriggerSet("Hitflash"));
        }

        [Fact]
        public void ContactHitsAndKnockbackWaitForInvincTime()
        {
            // The 40 by 10 trigger covers the whole floor, so the player is inside the spikes from
            // the first frame.
            LoadFlat(() =>
            {
                GameObject spikes = Scenes.New("Spikes");
                spikes.AddComponent<Rigidbody2D>().isKinematic = true;
                BoxCollider2D box = spikes.AddComponent<BoxCollider2D>();
                box.size = new Vector2(40f, 10f);
                box.isTrigger = true;
                spikes.AddComponent<DamagePlayerOnContact>().SetDamage(1);
            });
            PlayerHealth health = Player.GetComponent<PlayerHealth>();
            // By 0.9 seconds one hit has landed (5 to 4) while knockback is still near zero; only
            // in the following 0.2 seconds does the second hit land (4 to 3) together with
            // knockback above one.
            Engine.RunSeconds(0.9f);
            Assert.Equal(4, health.Health);
            Assert.True(Player.knockback.magnitude < 0.01f);

            Engine.RunSeconds(0.2f);
            Assert.Equal(3, health.Health);
            Assert.True(Player.knockback.magnitude > 1f);
        }

        [Fact]
        public void HealthbarShowsCurrentAndMaxHealthWithParticlesOnChange()
        {
            LoadFlat();
            PlayerHealth health = Player.GetComponent<PlayerHealth>();
            Healthpoint[] points = Find<Healthbar>().GetComponentsInChildren<Healthpoint>();
            // Starting from 5, the expected pattern after DoDamage(2) is four healthy points out
            // of six, so this test expects AddMaxHealth(1) to add a filled point.
            health.AddMaxHealth(1);
            health.DoDamage(2);
            Assert.Equal(new[] { true, true, true, true, false, false }, Healthy());
            // Index 4 is the fifth point, the one that changed both on damage and on the later
            // heal.
            Assert.True(points[4].damageParticles[0].isPlaying);

            health.Heal(1);
            Assert.Equal(new[] { true, true, true, true, true, false }, Healthy());
            Assert.True(points[4].healParticles[0].isPlaying);
            // The unchanged fourth point must play neither particle system.
            Assert.False(points[3].healParticles[0].isPlaying || points[3].damageParticles[0].isPlaying);
        }

        [Fact]
        public void DyingEnemyHitlagsAndByDropchanceLeavesAHealpackThatWaitsThenHeals()
        {
            Crawler lucky = null, unlucky = null;
            LoadFlat(() =>
            {
                lucky = Scenes.Crawler("Lucky", new Vector3(-4f, 0.51f, 0f));
                // A dropchance of 100 makes the lucky crawler drop a healpack; the unlucky one
                // keeps its default, and the seeded random generator keeps its roll the same in
                // every run.
                lucky.dropchance = 100f;
                unlucky = Scenes.Crawler("Unlucky", new Vector3(5f, 0.51f, 0f));
            });
            PlayerHealth player = Player.GetComponent<PlayerHealth>();
            // The player drops from 5 to 3 so the healpack's heal can be seen later.
            player.DoDamage(2);
            CharacterHealth health = lucky.GetComponent<CharacterHealth>();
            health.Heal(2);
            Assert.Equal(3, health.Health);

            health.DoDamage(5);
            unlucky.GetComponent<CharacterHealth>().DoDamage(3);
            // Exactly one healpack must exist after both deaths, placed where the lucky crawler
            // died.
            Healpack healpack = Assert.Single(UnityEngine.Object.FindObjectsOfType<Healpack>());
            Assert.Equal(lucky.transform.position, healpack.transform.position);
            // Right after the kill, time scale is expected to be 0.07, then back to 1 within 0.2
            // seconds.
            Assert.Equal((0, 0.07f), (health.Health, Time.timeScale));
            Engine.RunSeconds(0.2f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(-4f, healpack.transform.position.x, 1);

            // Blocks half a second of wall-clock time without running frames, then runs a second
            // of frames; after both, the healpack and both crawlers are expected inactive and the
            // player healed from 3 to 4.
            Thread.Sleep(500);
            Engine.RunSeconds(1f);
            Assert.False(healpack.gameObject.activeSelf || lucky.gameObject.activeSelf || unlucky.gameObject.activeSelf);
            Assert.Equal(4, player.Health);
        }

        [Fact]
        public void PlayerRespawnsHealedAtTheLastCheckpointWhenHealthRunsOut()
        {
            LoadFlat(() =>
            {
                Scenes.Checkpoint("Checkpoint", new Vector3(-3f, 1.5f, 0f));
                // Contact damage 5 equals the player's full health, so one touch empties it.
                Scenes.Crawler("Crawler", new Vector3(4f, 0.51f, 0f)).contactDamage = 5;
            });
            // Walks left to the checkpoint, settles, and interacts there so it becomes the respawn
            // point.
            Hold("Horizontal", -1f, 0.4f);
            Engine.RunSeconds(0.2f);
            Tap("Interact");
            float checkpointX = Player.transform.position.x;
            // Kept to check that the dying player object is destroyed, not reused.
            Player dying = Player;
            Engine.SetAxis("Horizontal", 1f);
            for (int frame = 0; frame < 300 && dying.GetComponent<PlayerHealth>().Health > 0; frame++)
                Engine.RunFrame();
            Engine.SetAxis("Horizontal", 0f);
            Assert.True(Find<HUD>().fadeAC.IsTriggerSet("FadeIn"));

            Engine.RunSeconds(1f);
            // Unity's overloaded equality makes a destroyed object compare equal to null.
            Assert.True(dying == null);
            Assert.Equal(checkpointX, Player.transform.position.x, 2);
            Assert.Equal(5, Player.GetComponent<PlayerHealth>().Health);
        }

        [Fact]
        public void DeathAreaHurtsAndReturnsThePlayerToTheSetSpawnpointAndKillsEnemies()
        {
            Crawler crawler = null;
            LoadFlat(() =>
            {
                // Setter at x 3 and pit at x 6: walking right passes the setter first, so the pit
                // returns the player there.
                Trigger("SpawnpointSetter", 3f, 0.5f).AddComponent<SpawnpointSetter>();
                Trigger("Pit", 6f, 0.5f).AddComponent<DeathArea>();
                Trigger("OtherPit", -6f, 0.5f).AddComponent<DeathArea>();
                crawler = Scenes.Crawler("Crawler", new Vector3(-4f, 0.51f, 0f));
                crawler.spriteRenderer.flipX = true;
            });
            Engine.SetAxis("Horizontal", 1f);
            // Time scale is recorded every frame so the final assertion can check it never dipped
            // below 1 during the pit hit.
            float[] timeScales = Track(() => Time.timeScale, 1.2f);
            Engine.SetAxis("Horizontal", 0f);
            Assert.Equal(4, Player.GetComponent<PlayerHealth>().Health);
            // The pit costs one point of health and leaves both the spawnpoint and the player
            // between the setter and the pit.
            Assert.InRange(Player.GetComponent<PlayerSpawner>().Spawnpoint.x, 2.1f, 3.9f);
            Assert.InRange(Player.transform.position.x, 2.1f, 5f);
            // The crawler is expected to end inactive after reaching OtherPit.
            Assert.False(crawler.gameObject.activeSelf);
            Assert.Equal(1f, timeScales.Min());
        }

        private static bool[] Healthy()
        {
            // Points come back in child order, so index 0 is the first healthbar point.
            return Find<Healthbar>().GetComponentsInChildren<Healthpoint>().Select(point => point.Healthy).ToArray();
        }

    }
}
