/*
 * Player tests cover running, jumping, ghost jumps, air jump, dash and stomp unlocks and
 * cooldowns, attack aiming and combos, stomping a destructable platform, the camera, and a ceiling
 * cutting a jump short. Helpers measure jump height, jump after walking off a ledge, and where an
 * attack spawns for a given input.
 */
using System;
using System.Collections.Generic;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayerTests : GameTest
    {
        [Fact]
        public void SamuraiRunsToTheRightWallAndJumpsHigherWhileJumpIsHeld()
        {
            Load("Tutorial");
            // Measured in place before running: first a tap, then a jump held for half a second.
            float tapped = JumpHeight(0f);
            float held = JumpHeight(0.5f);
            Engine.SetAxis("Horizontal", 1f);
            Engine.RunFrame();
            Assert.Equal(1f, Player.moveVector.x, 3);

            // Over 600 frames the player runs right, pressing jump whenever grounded and releasing
            // once falling.
            for (int frame = 0; frame < 600; frame++)
            {
                if (Player.char2D.IsGrounded)
                    Engine.PressButton("Jump");
                else if (Player.moveVector.y < 0f)
                    Engine.ReleaseButton("Jump");
                Engine.RunFrame();
            }
            Engine.ReleaseButton("Jump");
            Engine.RunSeconds(1f);
            // The run is expected to stop at x 44.59, where the test name places the right wall.
            Assert.Equal(44.59f, Player.transform.position.x, 2);
            Assert.True(Player.char2D.IsGrounded);
            Assert.True(held > tapped + 1f);
            Assert.Equal(Player.jumpSound, Player.playerAudioSource.lastOneShot);
        }

        [Fact]
        public void AirJumpDashAndStompWorkOnlyUnlockedAndOnceUntilLandingOrCooldown()
        {
            LoadFlat();
            Tap("Dash");
            Tap("Jump");
            Engine.RunSeconds(0.3f);
            Tap("Jump");
            Tap("Stomp");
            // None of the locked abilities may act: x stays 0 and vertical speed is between -10
            // and 0, a plain fall rather than a stomp.
            Assert.Equal(0f, Player.transform.position.x);
            Assert.InRange(Player.moveVector.y, -10f, 0f);

            Engine.RunSeconds(1f);
            // Unlocked by hand for the rest of the test.
            Player.airjump.CanUse = Player.dash.CanUse = Player.stomp.CanUse = true;
            Tap("Jump");
            Engine.RunSeconds(0.3f);
            Tap("Jump");
            float airJump = Player.moveVector.y;
            Engine.RunSeconds(0.3f);
            Tap("Jump");
            // A second air jump in the same flight is refused, so vertical speed is still falling.
            float secondAirJump = Player.moveVector.y;
            Engine.RunSeconds(1f);
            Tap("Jump");
            Engine.RunSeconds(0.3f);
            // After landing the air jump is available again.
            Tap("Jump");
            Assert.True(airJump > 0f && secondAirJump < 0f && Player.moveVector.y > 0f);
            Engine.RunSeconds(1.5f);

            Tap("Dash");
            Assert.Equal(Player.dashSound, Player.playerAudioSource.lastOneShot);
            Engine.RunSeconds(0.3f);
            // This dash comes 0.3 seconds after the first and is expected to be refused, leaving x
            // at about 2.
            Tap("Dash");
            Engine.RunSeconds(0.5f);
            Assert.Equal(2f, Player.transform.position.x, 1);
            // A later dash goes through, taking x to about 4.
            Tap("Dash");
            Engine.RunSeconds(0.3f);
            Assert.Equal(4f, Player.transform.position.x, 1);

            for (int i = 0; i < 2; i++)
            {
                Tap("Jump");
                Engine.RunSeconds(0.3f);
                Tap("Stomp");
                // Each stomp sets vertical speed to exactly minus the stomp speed.
                Assert.Equal(-Player.stomp.speed, Player.moveVector.y);
                Engine.RunSeconds(0.3f);
            }
            Assert.True(Player.stomp.stompSplash.GetComponentsInChildren<ParticleSystem>()[0].isPlaying);
            Assert.Equal(Player.transform.position, Player.stomp.stompSplash.transform.position);
        }

        [Fact]
        public void JumpWorksInTheAirOnlyWithinGhostJumpTimeAfterWalkingOffAnEdge()
        {
            // Jumping 0.05 seconds after leaving the edge still rises; after 0.2 seconds it no
            // longer does.
            Assert.True(JumpAfterWalkingOff(0.05f) > 0f);
            Assert.True(JumpAfterWalkingOff(0.2f) < 0f);
        }

        [Fact]
        public void AttackAimsByInputAndFacingAndHitsEnemiesAndLevers()
        {
            Crawler crawler = null;
            ReactivateableLever lever = null;
            LoadFlat(() =>
            {
                crawler = Scenes.Crawler("Crawler", new Vector3(1.5f, 0.51f, 0f));
                GameObject go = Scenes.New("Lever");
                go.transform.position = new Vector3(-1.2f, 1f, 0f);
                go.AddComponent<BoxCollider2D>().isTrigger = true;
                go.AddComponent<Animator>();
                lever = go.AddComponent<ReactivateableLever>();
                lever.interactables = new Interactable[0];
                lever.Set("audioSource", go.AddComponent<AudioSource>()).Set("switchSound", Scenes.Clip("Click", 0.1f));
            });

            // Grounded and facing right, aiming down still attacks forward.
            Assert.Equal(new Vector3(0.9f, 0f, 0f), Aim(0f, -1f));
            Assert.Equal(new Vector3(0f, 0.9f, 0f), Aim(0f, 1f));
            Assert.Equal(new Vector3(-0.9f, 0f, 0f), Aim(-1f, 0f));
            Tap("Jump");
            Engine.RunSeconds(0.2f);
            // In the air, aiming down attacks downward.
            Assert.Equal(new Vector3(0f, -0.9f, 0f), Aim(0f, -1f));
            // The forward attack is expected to have hit the crawler at 1.5, leaving it at 2
            // health and knocked past x 4; the left attack hits the lever at -1.2.
            Assert.Equal(2, crawler.GetComponent<CharacterHealth>().Health);
            Assert.True(crawler.transform.position.x > 4f);
            Assert.True(lever.GetComponent<Animator>().IsTriggerSet("SwitchOn"));
        }

        [Fact]
        public void AttackComboCyclesThroughThreeAndRestartsAfterAPause()
        {
            LoadFlat();
            List<float> combo = new List<float>();
            for (int i = 0; i < 5; i++)
            {
                Tap("Attack");
                combo.Add(Player.entityAC.GetFloat("currAttackAnim"));
                // The first three gaps are 0.7 seconds; later gaps are 1.5 seconds.
                Engine.RunSeconds(i < 3 ? 0.7f : 1.5f);
            }
            // The first three taps cycle 0, 1, 2; the fourth wraps to 0 and the fifth restarts at
            // 0 after the long pause.
            Assert.Equal(new[] { 0f, 1f, 2f, 0f, 0f }, combo);
            Assert.Equal(Player.AttackAnim.One, Player.currAnim);
            Assert.Equal(0f, Player.entityAC.GetFloat("currAttackAnim"));
        }

        [Fact]
        public void StompBreaksADestructablePlatformButWalkingOntoItDoesNot()
        {
            DestructablePlatform platform = null;
            Load(() =>
            {
                Scenes.Essentials(new Vector3(0f, 0.81f, 0f));
                // Ground ends at x 0; the platform covers 0 to 5 over a pit whose floor is at
                // -5.5.
                Scenes.Solid("Ground", -5f, -0.5f, 10f, 1f);
                Scenes.Solid("PitFloor", 2.5f, -5.5f, 10f, 1f);
                GameObject go = Scenes.Solid("Platform", 2.5f, -0.5f, 5f, 1f);
                platform = go.AddComponent<DestructablePlatform>();
                platform.particles = new GameObject[0];
                platform.Set("audioSource", go.AddComponent<AudioSource>());
                GameObject top = Scenes.New("Top", go.transform);
                top.transform.localPosition = new Vector3(0f, 0.65f, 0f);
                top.AddComponent<BoxCollider2D>().size = new Vector2(5f, 0.3f);
                top.GetComponent<BoxCollider2D>().isTrigger = true;
                // The trigger just above the platform passes the player's entry to the platform.
                top.AddComponent<InteractOnPlayerEnter>().interactables = new Interactable[] { platform };
            });
            Player.stomp.CanUse = true;

            Hold("Horizontal", 1f, 0.5f);
            // Walking onto the platform must not break it.
            Assert.True(platform.gameObject.activeSelf);
            Tap("Jump");
            Engine.RunSeconds(0.3f);
            Tap("Stomp");
            Engine.RunSeconds(0.5f);
            Assert.False(platform.gameObject.activeSelf);
            Assert.True(Player.transform.position.y < -1f);
            // The saved key is the scene name, component type and object name joined by
            // underscores.
            Assert.Equal("True", GameSaver.saveData["Test_DestructablePlatform_Platform"]);
        }

        [Fact]
        public void CameraFollowsThePlayerThenAnAttractorAndTeleports()
        {
            LoadFlat();
            MainCamera camera = Find<MainCamera>();
            Hold("Horizontal", 1f, 1f);
            Engine.RunSeconds(1f);
            float gap = Player.transform.position.x - camera.transform.position.x;
            Engine.RunSeconds(0.2f);
            // Over 0.2 seconds the camera closes the gap to 82 percent of what it was.
            Assert.Equal(0.82f, (Player.transform.position.x - camera.transform.position.x) / gap, 2);

            GameObject attractor = Scenes.New("Attractor");
            attractor.transform.position = new Vector3(-5f, 3f, 0f);
            // Added while running, so the camera must notice an attractor created after load.
            attractor.AddComponent<CameraAttractor>();
            Engine.RunSeconds(4f);
            Assert.Equal(-5f, camera.transform.position.x, 1);
            Assert.Equal(3f, camera.transform.position.y, 1);

            camera.Teleport(new Vector3(2f, 2f, 0f));
            // Teleport keeps the camera's z at -10.
            Assert.Equal(new Vector3(2f, 2f, -10f), camera.transform.position);
        }

        [Fact]
        public void CeilingEndsAHeldJump()
        {
            // The ceiling's underside is at 2.2, low enough to stop a jump.
            LoadFlat(() => Scenes.Solid("Ceiling", 0f, 2.7f, 40f, 1f));
            Engine.PressButton("Jump");
            Engine.RunSeconds(0.5f);
            // Even with jump held, the player is back on the ground within half a second.
            Assert.True(Player.char2D.IsGrounded);
        }

        private static float JumpHeight(float p_HoldSeconds)
        {
            float start = Player.transform.position.y, top = start;
            Engine.PressButton("Jump");
            for (int frame = 0; frame < 75; frame++)
            {
                // Released on the first frame at or after the hold time; with 0 it is released
                // before the first frame, with 0.5 from frame 30 of the 75.
                if (frame / 60f >= p_HoldSeconds)
                    Engine.ReleaseButton("Jump");
                Engine.RunFrame();
                top = Math.Max(top, Player.transform.position.y);
            }
            return top - start;
        }

        private static float JumpAfterWalkingOff(float p_Delay)
        {
            Load(() =>
            {
                Scenes.Essentials(new Vector3(0f, 0.81f, 0f));
                Scenes.Solid("Ledge", -5f, -0.5f, 10f, 1f);
            });
            Engine.SetAxis("Horizontal", 1f);
            // Walks right until the player leaves the ledge, stopping after 60 frames at most.
            for (int frame = 0; frame < 60 && Player.char2D.IsGrounded; frame++)
                Engine.RunFrame();
            Engine.RunSeconds(p_Delay);
            Tap("Jump");
            // Positive means the jump went through; negative means the player was still falling.
            return Player.moveVector.y;
        }

        private static Vector3 Aim(float p_Horizontal, float p_Vertical)
        {
            Engine.SetAxis("Horizontal", p_Horizontal);
            Engine.SetAxis("Vertical", p_Vertical);
            Tap("Attack");
            Engine.SetAxis("Horizontal", 0f);
            Engine.SetAxis("Vertical", 0f);
            // Read right after the tap, while the attack object sits at its aimed spot.
            Vector3 position = Player.attack.attackprefab.transform.localPosition;
            // The wait lets the attack finish before the next aim.
            Engine.RunSeconds(0.4f);
            return position;
        }
    }
}
