/*
 * Tests the enemy types, each in a scene built through Load: crawlers, patrollers, flying patrols,
 * static shooters and the stomp room event. Helpers further down assemble each enemy's animator
 * controller in code from states and transitions on named parameters, and add the enemy component
 * through Enemy<T>. The tests then step the clock, move or strike with the player, and check
 * animator states, x positions sampled over time, health and save data. ArenaTests, declared after
 * them, holds the floor, health, state and strike helpers shared with the boss tests.
 */
using System.Linq;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EnemyTests : ArenaTests
    {
        [Fact]
        public void CrawlerHurtsThePlayerAndDiesUnderTheSword()
        {
            Load(() =>
            {
                // Walls at -0.61 and 2.6 box in the player and the left-facing crawler at x 1.6;
                // within half a second it has cost the player one health.
                Arena(-0.61f, 2.6f);
                Scenes.Crawler("Crawler", new Vector3(1.6f, 0.51f)).spriteRenderer.flipX = true;
            });
            Crawler crawler = Find<Crawler>();

            Engine.RunSeconds(0.5f);
            Assert.Equal(4, Health());
            Strike();
            // Starting from 1.6, the crawler must still be right of x 1.5 after the strike.
            Assert.True(crawler.transform.position.x > 1.5f);
            Strike();
            // Three strikes in all kill it. It enters Dead with its death particles playing, is
            // deactivated within 0.5 s, and its save key, made of the scene name, Enemy and the
            // object name, reads False.
            Strike();

            Assert.True(In(crawler, "Dead"));
            Assert.True(crawler.GetComponentsInChildren<ParticleSystem>().Single(p => p.name.StartsWith("Death")).isPlaying);
            Engine.RunSeconds(0.5f);
            Assert.False(crawler.gameObject.activeSelf);
            Assert.Equal("False", GameSaver.saveData["Test_Enemy_Crawler_CanRespawn"]);
        }

        [Fact]
        public void CrawlerWalksOffAStepButTurnsAtWallsAndEdges()
        {
            Load(() =>
            {
                Scenes.Essentials(new Vector3(7f, 1.41f));
                Scenes.Solid("Ledge", 5f, 0.1f, 6f, 1f);
                Scenes.Solid("Ground", -2f, -0.5f, 8f, 1f);
                Scenes.Crawler("Crawler", new Vector3(5f, 1.11f)).spriteRenderer.flipX = true;
                Trigger("Mute", 0f).AddComponent<ChangeMusicOnEnter>().Set("muteNextRoom", true);
            });
            Crawler crawler = Find<Crawler>();

            // Samples its x for 9 s. The music clip must still be set after the crawler's path has
            // crossed the Mute trigger at x 0.
            float[] track = Track(crawler, 9f);
            Assert.NotNull(Find<MusicPlayer>().GetComponent<AudioSource>().clip);

            // It starts on the ledge at y 1.11 and must end on the ground at y 0.51, so it has
            // walked off the step.
            Assert.Equal(0.51f, crawler.transform.position.y, 0.01f);
            // Its leftmost point, between -5.4 and -5.2, is where it turns at the ground's edge.
            // SkipWhile drops the samples before that point, so the Max after it is how far it
            // gets walking back right, between 1.1 and 1.3.
            Assert.InRange(track.Min(), -5.4f, -5.2f);
            Assert.InRange(track.SkipWhile(x => x > track.Min()).Max(), 1.1f, 1.3f);
        }

        [Fact]
        public void PatrollerPatrolsBetweenWallsAndIgnoresThePlayerBehindOne()
        {
            Load(() =>
            {
                // Walls at 1.5 and 8 enclose the patroller starting at 4.5. Over 4 s at maxSpeed 2
                // it must reach near both ends, about 2.4 and 7, and never dash.
                Arena(1.5f, 8f);
                Patroller(4.5f);
            });
            Patroller patroller = Find<Patroller>();

            float[] track = Track(patroller, 4f);

            Assert.InRange(track.Min(), 2.3f, 2.5f);
            Assert.InRange(track.Max(), 6.9f, 7.1f);
            Assert.False(patroller.dash.Used);
        }

        [Fact]
        public void PatrollerTurnsToThePlayerChargesDashesAndDashesAgainOnlyAfterTheCooldown()
        {
            Load(() =>
            {
                Arena(-0.61f, 2.6f);
                Patroller(1.6f);
            });
            Patroller patroller = Find<Patroller>();

            // Two frames are enough for it to face the player and enter Charge. Charge has length
            // 0.5 and leaves for Dash at exit time 1, so it is dashing by 0.6 s.
            Engine.RunFrames(2);
            Assert.True(patroller.spriteRenderer.flipX);
            Assert.True(In(patroller, "Charge"));
            Engine.RunSeconds(0.6f);
            Assert.True(In(patroller, "Dash"));
            // The strike ends the dash, and health is 4 afterwards. Within 0.6 s more it dashes
            // again, and 0.85 s later that 0.4 s dash has ended.
            Strike();
            Engine.RunSeconds(0.2f);
            Assert.False(patroller.entityAC.GetBool("isDashing"));
            Assert.Equal(4, Health());
            Engine.RunSeconds(0.6f);
            Assert.True(patroller.entityAC.GetBool("isDashing"));
            Engine.RunSeconds(0.85f);
            Assert.False(patroller.entityAC.GetBool("isDashing"));
            Strike();
            Strike();

            // The Dead state's DestroyOnEnterSMB removes the object, so Unity's == reports it as
            // null.
            Assert.True(patroller == null);
        }

        [Fact]
        public void AirPatrolFliesItsWaypointsAndHuntsThePlayerUntilItIsDead()
        {
            Load(() =>
            {
                Arena();
                AirPatrol(8f, 8f, 14f);
            });
            AirPatrol air = Find<AirPatrol>();

            // The waypoints are at x 8 and 14, y 4, and maxSpeed is 3. Within 4 s it must come
            // close to 14 and turn back, so the last sample is below the maximum.
            float[] track = Track(air, 4f);
            Assert.InRange(track.Max(), 13.7f, 14f);
            Assert.True(track.Last() < track.Max());

            // Walking right for 1.6 s must put it in Hunting. With useFacing set, the aggro
            // particle's localScale.x is -1.
            Hold("Horizontal", 1f, 1.6f);
            Assert.True(In(air, "Hunting"));
            ParticleSystem particle = air.GetComponentsInChildren<ParticleSystem>().Single(p => p.name.StartsWith("Aggro"));
            Assert.Equal(-1f, particle.transform.localScale.x);
            // contactDamage 5 takes the player to 0. The patrol is then back in Patrolling, and
            // its exit from Hunting has played the aggro particles because triggerOnExit is set.
            Engine.RunSeconds(0.75f);
            Assert.Equal(0, Health());
            Assert.True(In(air, "Patrolling"));
            Assert.True(particle.isPlaying);
        }

        [Fact]
        public void AirPatrolBlockedByAWallWaitsMaxIdleTimeBeforeTurning()
        {
            // A wall at x 11 stands between the waypoints at 8 and 14, and maxIdleTime is 3. The
            // wall is removed for 3 s and restored before the track is taken. Sample 210 must hold
            // the farthest x, and by sample 270 the patrol must have left it.
            GameObject wall = null;
            Load(() =>
            {
                Arena();
                wall = Scenes.Solid("Wall", 11f, 4f, 0.4f, 2f);
                AirPatrol(8f, 8f, 14f).maxIdleTime = 3f;
            });

            Engine.RunSeconds(2f);
            wall.SetActive(false);
            Engine.RunSeconds(3f);
            wall.SetActive(true);
            float[] track = Track(Find<AirPatrol>(), 5f);

            Assert.Equal(track.Max(), track[210]);
            Assert.True(track[270] < track.Max());
        }

        [Fact]
        public void StaticShootingShootsAtThePlayerInRangeAndItsBulletsDieOnASwordOrTheGround()
        {
            Load(() =>
            {
                Arena();
                Shooter(5f, 3f);
            });

            // At 1.1 s the first bullet exists with its gfx still hidden. At 2.2 s the strike
            // destroys it and health stays 5. By 3.2 s another bullet has hit, leaving 4.
            Engine.RunSeconds(1.1f);
            StaticShootingBullet bullet = Find<StaticShootingBullet>();
            Assert.False(bullet.gfx.activeSelf);
            Engine.RunSeconds(1.1f);
            Strike();
            Assert.True(bullet == null);
            Assert.Equal(5, Health());
            Engine.RunSeconds(1f);
            Assert.Equal(4, Health());

            // After walking left and waiting 3 s, no bullet may be left in the scene.
            Hold("Horizontal", -1f, 1.5f);
            Engine.RunSeconds(3f);
            Assert.Null(Find<StaticShootingBullet>());
            // A bullet instantiated as a child of an object at (-12, 5) must still move: after 1.2
            // s it is at y 6 with x between -11 and -9.
            GameObject orb = Scenes.New("Orb");
            orb.transform.position = new Vector3(-12f, 5f);
            Transform child = Object.Instantiate(Find<StaticShooting>().projectile, orb.transform).transform;
            Engine.RunSeconds(1.2f);
            Assert.Equal(6f, child.position.y);
            Assert.InRange(child.position.x, -11f, -9f);
        }

        [Fact]
        public void StompRoomEventTurnsItsDeathAreasIntoPlainOnes()
        {
            Load(() =>
            {
                Arena();
                // The event trigger at x 2 lists one air patrol and the plain area at -3. The
                // stomp area at 5 is left out of its list.
                StompRoomEventCheckpoint stompEvent = Trigger("Event", 2f).AddComponent<StompRoomEventCheckpoint>();
                stompEvent.airPatroller = new Enemy[] { AirPatrol(20f, 20f, 24f) };
                stompEvent.deathAreas = new[] { Trigger("PlainArea", -3f).AddComponent<StompRoomDeathArea>() };
                Trigger("StompArea", 5f).AddComponent<StompRoomDeathArea>();
            });

            // After walking right for 1.1 s a respawn must be under way, and the listed air patrol
            // is saved as unable to respawn.
            Hold("Horizontal", 1f, 1.1f);
            Assert.True(PlayerSpawner.IsRespawning());
            Assert.Equal("False", GameSaver.saveData["Test_Enemy_AirPatrol_CanRespawn"]);
            Engine.RunSeconds(1f);
            // After the respawn, walking left must not start another; health ends at 4 and the
            // player stays right of x -2.
            Hold("Horizontal", -1f, 0.7f);

            Assert.False(PlayerSpawner.IsRespawning());
            Assert.Equal(4, Health());
            Assert.True(Player.transform.position.x > -2f);
        }

        /// <summary>
        /// Names the object after T, so save keys such as Test_Enemy_AirPatrol_CanRespawn carry the
        /// class name. Set fills audioSource from the AudioSource that Scenes.Enemy added and
        /// returns the enemy.
        /// </summary>
        private static T Enemy<T>(float p_X, float p_Y, RuntimeAnimatorController p_Controller) where T : Enemy
        {
            GameObject go = Scenes.Enemy(typeof(T).Name, new Vector3(p_X, p_Y), Vector2.one);
            T enemy = go.AddComponent<T>();
            Scenes.EnemyFields(enemy, p_Controller);
            return enemy.Set("audioSource", go.GetComponent<AudioSource>());
        }

        private static Patroller Patroller(float p_X)
        {
            // Die and isKnockback use transitions with no source state. Charge has length 0.5 and
            // moves to Dash at exit time 1, and Dash returns to Patrolling once isDashing clears.
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            AnimatorState patrolling = controller.AddState("Patrolling", 1f, new PatrollerPatrollingSMB());
            AnimatorState charge = controller.AddState("Charge", 0.5f, new PatrollerChargeSMB());
            AnimatorState dash = controller.AddState("Dash", 1f, new PatrollerDashSMB());
            AnimatorState knockback = controller.AddState("Knockback", 1f, new PatrollerKnockbackSMB());
            controller.AddTransition(null, controller.AddState("Dead", 1f, new DestroyOnEnterSMB())).If("Die");
            controller.AddTransition(null, knockback).If("isKnockback");
            controller.AddTransition(knockback, patrolling).IfNot("isKnockback");
            controller.AddTransition(patrolling, charge).If("isDashing");
            controller.AddTransition(charge, dash).ExitTime(1f);
            controller.AddTransition(dash, patrolling).IfNot("isDashing");
            Patroller patroller = Enemy<Patroller>(p_X, 0.51f, controller);
            // dashDuration 0.4 and dashCooldown 1 give the timings that the turn-and-dash test
            // steps through.
            patroller.dash = new Dash { canDash = true, dashSpeed = 8f, dashDuration = 0.4f, dashCooldown = 1f };
            patroller.maxSpeed = 2f;
            return patroller;
        }

        private static AirPatrol AirPatrol(float p_X, params float[] p_Waypoints)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            AnimatorState patrolling = controller.AddState("Patrolling", 1f, new AirPatrolPatrollingSMB());
            AnimatorState hunting = controller.AddState("Hunting", 1f, new AirPatrolHuntingSMB(), new AirPatrolTriggerVFX_SMB { particlePrefab = Scenes.ParticlePrefab("AggroParticles"), useFacing = true, triggerOnExit = true });
            controller.AddTransition(patrolling, hunting).If("isPlayerInRange");
            controller.AddTransition(hunting, patrolling).IfNot("isPlayerInRange");
            AirPatrol air = Enemy<AirPatrol>(p_X, 4f, controller);
            // Each waypoint is a trigger object at its x and y 4, the same height the patrol
            // starts at.
            air.waypoints = p_Waypoints.Select(x => Trigger("Waypoint", x, 4f).transform).ToArray();
            air.maxSpeed = 3f;
            // contactDamage 5 takes the player from 5 to 0, as the hunting test expects.
            air.contactDamage = 5;
            return air;
        }

        private static StaticShooting Shooter(float p_X, float p_Y)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            // The shooter only needs a single Idle state.
            controller.AddState("Idle");
            StaticShooting shooter = Enemy<StaticShooting>(p_X, p_Y, controller);
            shooter.projectileSpawn = Scenes.New("Spawn", shooter.transform).transform;
            shooter.aggroRange = 6f;
            // The bullet prefab is a kinematic trigger with a gfx child and one particle system
            // that serves as both its awake and its death particle.
            GameObject bullet = Trigger("Bullet", 0f);
            bullet.AddComponent<Rigidbody2D>().isKinematic = true;
            StaticShootingBullet shot = bullet.AddComponent<StaticShootingBullet>();
            shot.gfx = Scenes.New("Gfx", bullet.transform);
            shot.awakeParticle = shot.deathParticle = Scenes.New("Particles", bullet.transform).AddComponent<ParticleSystem>();
            shooter.projectile = Engine.MakePrefab(bullet);
            return shooter;
        }

        /// <summary>
        /// Samples the body's x through the shared Track helper over p_Seconds of game time.
        /// </summary>
        private static float[] Track(Component p_Body, float p_Seconds)
        {
            return Track(() => p_Body.transform.position.x, p_Seconds);
        }
    }

    /// <summary>
    /// Static helpers shared by the boss and enemy tests; they act on the current scene and player.
    /// </summary>
    public abstract class ArenaTests : GameTest
    {
        /// <summary>
        /// Lays the floor and one wall at each given x; with no arguments, only the floor.
        /// </summary>
        protected static void Arena(params float[] p_Walls)
        {
            Floor();
            foreach (float wall in p_Walls)
                Scenes.Solid("Wall", wall, 1f, 0.4f, 2f);
        }

        protected static int Health()
        {
            return Player.GetComponent<PlayerHealth>().Health;
        }

        protected static bool In(Entity p_Entity, string p_State)
        {
            // Checks the state on animator layer 0 only.
            return p_Entity.entityAC.GetCurrentAnimatorStateInfo(0).IsName(p_State);
        }

        /// <summary>
        /// Each strike also advances 0.4 s, so test timings include it; three strikes, for example,
        /// run 1.2 s.
        /// </summary>
        protected static void Strike()
        {
            Tap("Attack");
            Engine.RunSeconds(0.4f);
        }
    }
}
