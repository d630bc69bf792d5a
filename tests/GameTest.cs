/*
 * Integration-test base for the game: each test class here derives from GameTest, which resets the
 * engine before and after every test. It restores every writable static field in the game's
 * assembly to the value captured once at startup, so no test sees another's static state. It also
 * points the save path at a fresh temporary folder and seeds the random generator. Tests then
 * build or load a scene and drive it by frames, axes and button taps through the helper methods.
 * Parallel runs are disabled because every test shares the same engine and statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BloodmoonSamurai;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts from a fresh engine, fresh game statics and its own persistentDataPath folder.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string saveFolder;

        /// <summary>The game's static fields as their initialisers left them; restored before each test.</summary>
        private static readonly Dictionary<FieldInfo, object> InitialStatics = typeof(Player).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .ToDictionary(f => f, f => f.GetValue(null));

        protected GameTest()
        {
            // Reset comes before any scene or static work so nothing from an earlier test's frames
            // survives into this one.
            Engine.Reset();
            // A new GUID per test gives each test its own folder, so save files from one test can
            // never be read by another.
            saveFolder = Path.Combine(Path.GetTempPath(), "samurai-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(saveFolder);
            Engine.SetPersistentDataPath(saveFolder);
            foreach (var initial in InitialStatics)
                initial.Key.SetValue(null, initial.Value);
            // Set after the restore loop, which would otherwise put the captured initial path
            // back; the save file then lands inside this test's folder.
            typeof(GameSaver).GetField("playerSavePath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, saveFolder + "/playerStats.dat");
            // A new dictionary rather than the restored one, so every test starts with an empty
            // save map; tests that need saved state fill it before loading.
            GameSaver.saveData = new Dictionary<string, string>();
            // A fixed seed makes random draws, such as enemy drop rolls, repeat identically from
            // run to run.
            UnityEngine.Random.InitState(7);
            Scenes.Register();
        }

        public void Dispose()
        {
            Engine.Reset();
            // Recursive delete removes the save file and anything else the test wrote.
            Directory.Delete(saveFolder, true);
        }

        protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        /// <summary>
        /// Looked up again on every read, so it returns the current player after a respawn and null
        /// once the player object is gone.
        /// </summary>
        protected static Player Player { get { return Find<Player>(); } }

        protected static void Load(string p_Scene)
        {
            Engine.LoadSceneNow(p_Scene);
            // Two frames run after the load so tests begin after the scene's first updates rather
            // than on the load frame itself.
            Engine.RunFrames(2);
        }

        /// <summary>Loads a small scene built the example's way, under the name "Test".</summary>
        protected static void Load(Action p_Build)
        {
            // Tests later call Load("Test") again to reload this same registered scene, which is
            // how they check what save data keeps across a reload.
            Engine.RegisterScene("Test", p_Build);
            Load("Test");
        }

        /// <summary>The level's essentials, built the example's way, with the player at p_PlayerY on a flat floor.</summary>
        protected static void Floor(float p_PlayerY = 0.81f)
        {
            Scenes.Essentials(new Vector3(0f, p_PlayerY, 0f));
            Scenes.Solid("Ground", 0f, -0.5f, 40f, 1f);
        }

        protected static void LoadFlat(Action p_More = null)
        {
            Load(() =>
            {
                Floor();
                p_More?.Invoke();
            });
        }

        protected static GameObject Trigger(string p_Name, float p_X, float p_Y = 1f)
        {
            GameObject go = Scenes.New(p_Name);
            go.transform.position = new Vector3(p_X, p_Y);
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            return go;
        }

        /// <summary>
        /// A tap costs two frames: one with the button down and one after release, so a single
        /// press is seen exactly once.
        /// </summary>
        protected static void Tap(string p_Button)
        {
            Engine.PressButton(p_Button);
            Engine.RunFrame();
            Engine.ReleaseButton(p_Button);
            Engine.RunFrame();
        }

        /// <summary>Runs p_Seconds frame by frame and returns what p_Read gives after each frame.</summary>
        protected static float[] Track(Func<float> p_Read, float p_Seconds)
        {
            // The frame count truncates p_Seconds × 60; for 0.5 seconds that is 30 frames and 30
            // readings, one per frame.
            return Enumerable.Range(0, (int)(p_Seconds * 60f)).Select(_ => { Engine.RunFrame(); return p_Read(); }).ToArray();
        }

        protected static void Hold(string p_Axis, float p_Value, float p_Seconds)
        {
            // The axis is zeroed afterwards so later frames run with no movement input.
            Engine.SetAxis(p_Axis, p_Value);
            Engine.RunSeconds(p_Seconds);
            Engine.SetAxis(p_Axis, 0f);
        }
    }
}
