/*
 * Tests small effect components: a trigger that plays particles on one crossing, health icons that
 * react to damage and healing, decorations that set material values, turn and play sounds from
 * animation events, and editor-only debug keys for teleporting and resetting the save. Each test
 * builds its scene through Load and steps the engine clock.
 */
using System.IO;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class EffectTests : GameTest
    {
        [Fact]
        public void TriggerVfxPlaysOnlyOnTheChosenCrossing()
        {
            Load(() =>
            {
                Floor();
                GameObject go = Scenes.New("Puddle");
                go.transform.position = new Vector3(3f, 1f, 0f);
                go.AddComponent<BoxCollider2D>().isTrigger = true;
                TriggerVFX vfx = go.AddComponent<TriggerVFX>();
                vfx.particles = new[] { go.AddComponent<ParticleSystem>() };
                vfx.onExit = true;
            });
            ParticleSystem splash = Find<TriggerVFX>().particles[0];

            // After the first half second nothing plays; after the second the splash does, since
            // only onExit is set.
            Hold("Horizontal", 1f, 0.5f);
            Assert.False(splash.isPlaying);
            Hold("Horizontal", 1f, 0.5f);
            Assert.True(splash.isPlaying);
        }

        [Fact]
        public void HealthpointsPlayParticlesOnlyWhenHealthChangesInPlay()
        {
            Load(() =>
            {
                Floor();
                Scenes.Crawler("Crawler", new Vector3(2.5f, 0.51f, 0f));
                Object.Instantiate(Scenes.Healpack(), new Vector3(-3f, 0.81f, 0f), Quaternion.identity);
            });
            Healthpoint[] points = Object.FindObjectsOfType<Healthpoint>();
            // Loading the scene sets up the health icons but must not play any of their particles.
            Assert.DoesNotContain(points, p => p.damageParticles[0].isPlaying || p.healParticles[0].isPlaying);

            Hold("Horizontal", 1f, 0.5f);
            // Walking into the crawler hides icon 4 and plays its damage particles, while icon 3's
            // heal particles stay off. The indices depend on the order FindObjectsOfType returns.
            Assert.Equal((false, true, false), (points[4].healthpointPart.activeSelf, points[4].damageParticles[0].isPlaying, points[3].healParticles[0].isPlaying));
            // Walking back left past the healpack at x -3 restores icon 4 and plays its heal
            // particles.
            Hold("Horizontal", -1f, 1f);
            Assert.Equal((true, true), (points[4].healthpointPart.activeSelf, points[4].healParticles[0].isPlaying));
        }

        [Fact]
        public void DecorationsSetTheirMaterialTurnAndPlayAnimationEventSounds()
        {
            Load(() =>
            {
                GameObject go = Scenes.New("Lantern");
                go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
                go.AddComponent<AutoTextureApplier>().propertyName = "_Glow";
                go.AddComponent<OffsetRandomizer>().range = new Vector2(2f, 3f);
                go.AddComponent<RotateAxis>().speed = new Vector3(0f, 0f, 90f);
                AudioSource audio = go.AddComponent<AudioSource>();
                go.AddComponent<PlayFootStep>().Set("audioSource", audio).Set("footStep", Scenes.Clip("Step", 0.2f));
                go.AddComponent<PlaySound>().Set("audioSource", audio).Set("audioClip", Scenes.Clip("Chime", 0.2f));
            });
            SpriteRenderer lantern = Find<SpriteRenderer>();
            float angle = lantern.transform.eulerAngles.z;
            Engine.RunSeconds(0.5f);

            // AutoTextureApplier must put the sprite's own texture into the material's _Glow
            // property, and OffsetRandomizer must give a NoiseOffset y inside its 2..3 range.
            Assert.Same(lantern.sprite.texture, lantern.material.GetTexture("_Glow"));
            Assert.InRange(lantern.material.GetVector("NoiseOffset").y, 2f, 3f);
            // RotateAxis turns 90° per second about z, so 0.5 s adds 45° to the starting angle,
            // checked to two decimals.
            Assert.Equal(angle + 45f, lantern.transform.eulerAngles.z, 2);
            AudioSource audio = lantern.GetComponent<AudioSource>();
            // Both components are called directly, as an animation event would call them;
            // lastOneShot shows which clip each sent to the shared AudioSource.
            lantern.GetComponent<PlayFootStep>().PlayFootStepSound();
            Assert.Equal("Step", audio.lastOneShot.name);
            lantern.GetComponent<PlaySound>().PlayAudio();
            Assert.Equal("Chime", audio.lastOneShot.name);
        }

        [Fact]
        public void TeleportAndSaveResetWorkOnlyInTheEditor()
        {
            // Saving first creates playerStats.dat, so the F2 check has a file to remove.
            GameSaver.SaveGame();
            Load(() =>
            {
                TeleportOnPress teleport = Scenes.Essentials(Vector3.zero).gameObject.AddComponent<TeleportOnPress>();
                teleport.keyToTeleport = KeyCode.T;
                teleport.teleportToPos = new Vector2(5f, 3f);
            });

            // Outside the editor, T must not teleport and the file must survive F2. In the editor,
            // T moves the player to x 5 and F2 deletes the file. The false case has to run first,
            // because after the editor pass the file is gone.
            foreach (bool editor in new[] { false, true })
            {
                Engine.SetEditor(editor);
                Engine.PressKey(KeyCode.T);
                Engine.PressKey(KeyCode.F2);
                Engine.RunFrame();
                Engine.ReleaseKey(KeyCode.T);
                Assert.Equal((editor, !editor), (Player.transform.position.x == 5f, File.Exists(Path.Combine(saveFolder, "playerStats.dat"))));
            }
        }
    }
}
