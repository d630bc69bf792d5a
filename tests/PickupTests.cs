/*
 * Pickup tests walk or interact the player into a dash pickup, health and damage pickups, and a
 * stoneplate that gives a healpack. They assert the unlocks, particles and sounds, and that each
 * pickup is given once per scene, by reloading or loading the same build under a second scene
 * name.
 */
using System;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PickupTests : GameTest
    {
        [Fact]
        public void DashPickupUnlocksDashWithSoundAndGoes()
        {
            Load("Tutorial");
            PickupSkill pickup = Find<PickupSkill>();
            AudioSource audio = pickup.GetComponentsInChildren<AudioSource>()[0];

            // Two seconds of walking right in the tutorial reach the dash pickup.
            Hold("Horizontal", 1f, 2f);

            Assert.Equal((true, false, true), (Player.dash.CanUse, pickup.gameObject.activeSelf, pickup.particleEffect.GetComponent<ParticleSystem>().isPlaying));
            Assert.Equal((pickup.collectSound, true), (audio.lastOneShot, audio.isPlaying));
        }

        [Fact]
        public void HealthAndDamagePickupsRaisePlayerOnceWithParticlesPerScene()
        {
            // Kept as a variable so the identical build can be registered under a second scene
            // name.
            Action build = () =>
            {
                Scenes.Essentials(new Vector3(0f, 0.81f, 0f));
                Scenes.Solid("Ground", 0f, -0.5f, 30f, 1f);
                Scenes.Pickup<PickupHealth>("Heart", new Vector3(2f, 0.75f, 0f));
                Scenes.Pickup<PickupDamage>("Whetstone", new Vector3(3f, 0.75f, 0f));
                // This heart has no particle effect, so collecting it must still work without one.
                Scenes.Pickup<PickupHealth>("BareHeart", new Vector3(2.5f, 0.75f, 0f)).particleEffect = null;
            };
            Load(build);
            PickupHealth heart = Find<PickupHealth>();
            PickupDamage whetstone = Find<PickupDamage>();

            Hold("Horizontal", 1f, 0.7f);
            Assert.True(heart.particleEffect.GetComponent<ParticleSystem>().isPlaying && whetstone.particleEffect.GetComponent<ParticleSystem>().isPlaying);
            // Walking back and forth over the spots must not collect anything twice.
            Hold("Horizontal", -1f, 1f);
            Hold("Horizontal", 1f, 1f);

            // Two hearts take max and current health from 5 to 7; the whetstone takes damage to 2.
            Assert.Equal((7, 7), (Player.GetComponent<PlayerHealth>().maxHealth, Player.GetComponent<PlayerHealth>().Health));
            Assert.Equal(2, Player.attack.Damage);
            Load("Test");
            Assert.Null(Find<PickupHealth>());
            Engine.RegisterScene("Other", build);
            // The same build under another scene name still has its heart, so collection is saved
            // per scene name.
            Load("Other");
            Assert.NotNull(Find<PickupHealth>());
        }

        [Fact]
        public void StoneplatePickupGivesItsPickupOnceAfterItsTextIsRead()
        {
            // Saved health of 3 lets a heal from the pickup show as 4.
            GameSaver.saveData["Player_CurrentHealth"] = "3";
            Load(() =>
            {
                Scenes.Essentials(new Vector3(0f, 0.81f, 0f));
                Scenes.Solid("Ground", 0f, -0.5f, 30f, 1f);
                Scenes.Stoneplate<StoneplatePickup>("Shrine", new Vector3(0f, 1f, 0f), "Rest.").pickup = Scenes.Healpack();
            });

            Tap("Interact");
            // The first interaction shows the text, and health is unchanged.
            Assert.Equal(3, Health());
            for (int i = 0; i < 3; i++)
                Tap("Interact");
            // Three more taps read through the text, after which the healpack heals to 4.
            Assert.Equal(4, Health());
            Load("Test");
            Tap("Interact");
            Tap("Interact");
            // After the reload, health reads 3 again and two interactions do not give the pickup a
            // second time.
            Assert.Equal(3, Health());
        }

        private static int Health()
        {
            return Player.GetComponent<PlayerHealth>().Health;
        }
    }
}
