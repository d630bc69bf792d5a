/*
 * Level mechanics tests build small scenes from levers, doors, moving platforms, breakable walls,
 * falling stones, secret areas and a platypus, then drive the player through them. Piece is the
 * shared builder: it gives an object an Animator, an AudioSource with a clip named after the
 * object, and the component under test, wiring named audio fields by reflection. Zone makes
 * trigger boxes twice as tall as they are wide, Slash performs one attack and waits for it to
 * finish, and Set and Revealed read animator state. Several tests reload "Test" to check that a
 * changed state persists.
 */
using System.Linq;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelMechanicsTests : GameTest
    {
        [Fact]
        public void SwordHitLeverOpensDoorOnceAndSilentlyAfterReload()
        {
            Load(() =>
            {
                ActivateableLever lever = Lever<ActivateableLever>();
                // The door gets both its audio source and a move sound; its clip is named "Door"
                // because Piece names clips after the object.
                lever.interactable = Piece<ActivateableDoor>(Scenes.New("Door"), "audioSource", "moveSound").gameObject;
                lever.interactables = new Interactable[] { Secret() };
            });
            Slash();
            Assert.True(Set<ActivateableLever>("SwitchOn") && Set<ActivateableDoor>("Open"));
            // The last one-shot clip's name proves the door played its own move sound.
            Assert.Equal("Door", Find<ActivateableDoor>().GetComponent<AudioSource>().lastOneShot.name);
            Slash();
            // Revealed is checked only after the second slash, with the lever's interactables
            // holding the secret area.
            Assert.True(Revealed());

            Load("Test");
            Assert.True(Set<ActivateableDoor>("Open"));
            // After the reload the door is open again but has played no one-shot, so the saved
            // state is restored silently.
            Assert.Null(Find<ActivateableDoor>().GetComponent<AudioSource>().lastOneShot);
            Slash();
            // The secret is no longer revealed after the reload, even after another slash.
            Assert.False(Revealed());
        }

        [Fact]
        public void ReactivateableLeverFiresAgainOnlyAfterCanSwitch()
        {
            Load(() => Lever<ReactivateableLever>().interactables = new Interactable[] { Secret() });
            Slash();
            Slash();
            // Two slashes reveal the secret; after CanSwitch a third slash turns isPlayerInArea
            // back to false.
            Assert.True(Revealed());
            Find<ReactivateableLever>().CanSwitch();
            Slash();
            Assert.False(Revealed());
        }

        [Fact]
        public void PlatformRisesWithThePlayerAndReturnsWhenLeft()
        {
            Load(() =>
            {
                // Player starts at 1.31 here so it stands on the platform, whose top is 0.5 above
                // the floor.
                Floor(1.31f);
                MovingPlatform platform = Piece<MovingPlatform>(Scenes.Solid("Platform", 0f, 0.25f, 2f, 0.5f), "audioSource");
                platform.target = Scenes.New("Target").transform;
                platform.target.position = new Vector3(0f, 3.25f, 0f);
                // The plate is placed where the player starts, so the platform is triggered as
                // soon as the scene runs.
                Zone("Plate", 0f, 1.31f, 1f).AddComponent<InteractOnPlayerEnter>().interactables = new Interactable[] { platform };
            });
            Transform platform = Find<MovingPlatform>().transform;

            Engine.RunSeconds(1f);
            // After one second the platform is expected within 0.1 of its 3.25 target.
            Assert.InRange(platform.position.y, 3.15f, 3.35f);
            Engine.RunSeconds(0.3f);
            Assert.InRange(Player.transform.position.y, 4.2f, 4.4f);
            // Walking right for a second takes the player off the platform, after which it must
            // return to about 0.25.
            Hold("Horizontal", 1f, 1f);
            Engine.RunSeconds(1f);
            Assert.InRange(platform.position.y, 0.15f, 0.35f);
        }

        [Fact]
        public void WallGivesHitFeedbackThenBreaksForGood()
        {
            Load(() =>
            {
                Floor();
                DestructableWall wall = Scenes.Solid("Wall", 1.6f, 1f, 1f, 2f).AddComponent<DestructableWall>();
                // Health 2 means the first slash only damages the wall and the second breaks it.
                wall.health = 2;
                wall.wallAC = wall.gameObject.AddComponent<Animator>();
                wall.damageParticles = new[] { Scenes.New("Dust", wall.transform).AddComponent<ParticleSystem>() };
                wall.destroyParticles = new[] { Scenes.New("Debris", wall.transform).AddComponent<ParticleSystem>() };
                wall.breakSound = Scenes.Clip("Crash", 1f);
                wall.Set("audioSource", Scenes.New("Audio", wall.transform).AddComponent<AudioSource>());
                wall.wallHitbox = wall.gameObject.AddComponent<DestructableWallHealth>();
                wall.wallHitbox.parent = wall;
                // One empty array shared by both fields, so the wall's hitbox has no particles of
                // its own.
                wall.wallHitbox.healParticles = wall.wallHitbox.damageParticles = new GameObject[0];
            });
            DestructableWall wall = Find<DestructableWall>();
            AudioSource audio = wall.GetComponentsInChildren<AudioSource>()[0];

            Slash();
            // After the first hit: damage trigger set, dust playing, wall still active.
            Assert.True(wall.wallAC.IsTriggerSet("Damage") && wall.damageParticles[0].isPlaying && wall.gameObject.activeSelf);
            Slash();
            Assert.False(wall.gameObject.activeSelf);
            // After the second hit: break sound last and still playing, debris particles playing.
            Assert.Equal((wall.breakSound, true, true), (audio.lastOneShot, audio.isPlaying, wall.destroyParticles[0].isPlaying));
            Load("Test");
            // The broken wall is gone after a reload, so breaking is saved.
            Assert.Null(Find<DestructableWall>());
        }

        [Fact]
        public void HangingStoneFallsWhenThePlayerPassesUnderAndHurtsIt()
        {
            Load(() =>
            {
                Floor();
                Scenes.Solid("Ceiling", 3f, 5.5f, 4f, 1f);
                FallingStone stone = Piece<FallingStone>(Zone("Stone", 3f, 5.2f, 0.4f), "audioSource");
                // A kinematic body keeps the stone at its height until it is made to fall.
                stone.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
                stone.breakParticle = Scenes.ParticlePrefab("Rubble");
                stone.hitParticle = Scenes.ParticlePrefab("Spark");
                // The shadow zone sits at player height below the stone, so walking under it
                // triggers the fall.
                stone.hitbox = Zone("Shadow", 3f, 0.81f, 1f);
                stone.hitbox.AddComponent<FallOnPlayerCollision>().stone = stone;
            });
            Engine.RunSeconds(0.5f);
            // With the player away from the shadow, the stone must not move.
            Assert.Equal(5.2f, Find<FallingStone>().transform.position.y);

            // Walking right for 0.45 seconds brings the player under the stone.
            Hold("Horizontal", 1f, 0.45f);
            float[] knockback = Track(() => Player.knockback.magnitude, 0.5f);
            Assert.Null(Find<FallingStone>());
            Assert.True(knockback.Max() > 1f);
            // The test expects the stone to take the player from 5 to 3 and then disappear.
            Assert.Equal(3, Player.GetComponent<PlayerHealth>().Health);
        }

        [Fact]
        public void SecretAreaShowsWhilePlayerIsInsideAndBoundsDestroyWhatLeaves()
        {
            Load(() =>
            {
                Floor();
                GameObject cave = Zone("Cave", 3f, 0.81f, 2f);
                cave.AddComponent<InteractOnPlayerEnter>().interactables = new Interactable[] { Secret() };
                // Enter and exit share one interactables array, so the same secret area is told
                // about both events.
                cave.AddComponent<InteractOnPlayerExit>().interactables = cave.GetComponent<InteractOnPlayerEnter>().interactables;
                // Bounds covers x from -8 to 8; anything leaving it is destroyed.
                Zone("Bounds", 0f, 0.81f, 16f).AddComponent<DestroyOnExit>();
            });
            AudioSource discovery = Find<SecretArea>().GetComponent<AudioSource>();

            Hold("Horizontal", 1f, 0.4f);
            // On first entry the secret shows and its discovery sound plays.
            Assert.True(Revealed() && discovery.isPlaying);
            Hold("Horizontal", 1f, 0.6f);
            Assert.False(Revealed());
            Hold("Horizontal", -1f, 0.5f);
            // On re-entry the secret shows again but the discovery sound does not restart.
            Assert.Equal((true, false), (Revealed(), discovery.isPlaying));
            Hold("Horizontal", 1f, 2f);
            // Two more seconds to the right take the player out of the bounds, so no Player object
            // remains.
            Assert.Null(Player);
        }

        [Fact]
        public void JumpingIntoTriggerHidesPlatypusAndStompsThePlayer()
        {
            // Seeded before loading so the scene starts with this save entry present.
            GameSaver.saveData["Player_Stomp"] = "True";
            Load(() =>
            {
                Floor();
                Platypus platypus = Piece<Platypus>(Scenes.New("Platypus"));
                // The ledge zone is centred at 2.8, above the floor, so the player only enters it
                // by jumping; the platypus and its stomp interactable are both listed.
                Zone("Ledge", 0f, 2.8f, 1f).AddComponent<InteractOnPlayerEnter>().interactables = new Interactable[] { platypus, platypus.gameObject.AddComponent<ActivateStompInteractable>() };
            });

            Tap("Jump");
            Engine.RunSeconds(0.5f);
            Assert.True(Set<Platypus>("Hide"));
            // The stomp interactable must make the player play its stomp sound.
            Assert.Equal(Player.stompSound, Player.playerAudioSource.lastOneShot);
        }

        private static T Piece<T>(GameObject p_Object, params string[] p_AudioFields) where T : MonoBehaviour
        {
            p_Object.AddComponent<Animator>();
            AudioSource audio = p_Object.AddComponent<AudioSource>();
            audio.clip = Scenes.Clip(p_Object.name, 0.5f);
            T piece = p_Object.AddComponent<T>();
            foreach (string field in p_AudioFields)
                piece.Set(field, field == "audioSource" ? audio : audio.clip);
            return piece;
        }

        private static T Lever<T>() where T : Lever
        {
            // Every lever scene includes the floor; the lever zone at x 1.2 is 0.5 wide and 1
            // tall.
            Floor();
            return Piece<T>(Zone("Lever", 1.2f, 0.81f, 0.5f), "audioSource", "switchSound");
        }

        private static SecretArea Secret()
        {
            SecretArea secret = Piece<SecretArea>(Scenes.New("Secret"));
            secret.secretAreaAC = secret.GetComponent<Animator>();
            return secret;
        }

        private static GameObject Zone(string p_Name, float p_X, float p_Y, float p_Size)
        {
            GameObject go = Scenes.New(p_Name);
            go.transform.position = new Vector3(p_X, p_Y, 0f);
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            // Height is twice the given size; for a size of 2 the box is 2 by 4.
            box.size = new Vector2(p_Size, p_Size * 2f);
            box.isTrigger = true;
            return go;
        }

        private static bool Set<T>(string p_Trigger) where T : Component
        {
            return Find<T>().GetComponent<Animator>().IsTriggerSet(p_Trigger);
        }

        private static bool Revealed()
        {
            return Find<SecretArea>().secretAreaAC.GetBool("isPlayerInArea");
        }

        private static void Slash()
        {
            Tap("Attack");
            // Half a second lets the attack finish before the next step.
            Engine.RunSeconds(0.5f);
        }
    }
}
