// The example run: loads the main menu, starts the game and plays the tutorial level by input alone. After each
// step it prints what the game's objects now hold.
using System;
using System.IO;
using System.Linq;
using BloodmoonSamurai;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] p_Args)
        {
            string saveFolder = p_Args.Length > 0 ? p_Args[0] : Path.Combine(Path.GetTempPath(), "samurai-example-save");
            Directory.CreateDirectory(saveFolder);
            Console.WriteLine("save folder: " + saveFolder);
            Engine.SetPersistentDataPath(saveFolder);
            Scenes.Register();

            Engine.LoadSceneNow("MainMenu");
            Engine.RunFrames(2);
            ButtonLogic menu = UnityEngine.Object.FindObjectOfType<ButtonLogic>();
            Print("main menu", "resolutions " + string.Join(",", menu.resolutionDropdown.options.Select(o => o.text)) + " shown " + menu.resolutionDropdown.captionText.text);

            menu.LoadGame();
            Engine.RunFrames(3);
            Print("load game", "");

            Engine.SetAxis("Horizontal", Math.Sign(5f - Player().transform.position.x));
            RunUntil(() => Math.Abs(Player().transform.position.x - 5f) < 0.5f, 8f);
            Engine.SetAxis("Horizontal", 0f);
            Engine.RunSeconds(0.5f);
            Print("run right", "");

            Tap("Interact");
            Print("read stoneplate", "monolog box: " + (Find<Monologbox>().textBackground.activeSelf ? "'" + Find<Monologbox>().textbox.text + "'" : "hidden"));
            Tap("Interact");
            Print("close stoneplate", "monolog box open: " + Find<Monologbox>().GetComponent<Animator>().GetBool("isBoxActive"));

            float startY = Player().transform.position.y, topY = startY;
            Engine.PressButton("Jump");
            for (int i = 0; i < 90; i++)
            {
                Engine.RunFrame();
                topY = Math.Max(topY, Player().transform.position.y);
                if (i == 30)
                    Engine.ReleaseButton("Jump");
            }
            Print("jump", "highest " + (topY - startY).ToString("F2") + " above the ground");

            Engine.SetAxis("Horizontal", 1f);
            RunUntil(() => Player().dash.CanUse, 5f);
            Engine.SetAxis("Horizontal", 0f);
            Engine.RunSeconds(0.3f);
            Print("take pickup", "");

            Crawler crawler = Find<Crawler>();
            for (int i = 0; i < 40 && crawler != null && crawler.gameObject.activeSelf; i++)
            {
                float distance = crawler.transform.position.x - Player().transform.position.x;
                Engine.SetAxis("Horizontal", Math.Sign(distance));
                if (Math.Abs(distance) < 1.6f)
                {
                    Engine.SetAxis("Horizontal", 0f);
                    Tap("Attack");
                }
                Engine.RunSeconds(0.4f);
            }
            Engine.SetAxis("Horizontal", 0f);
            Engine.RunSeconds(1f);
            Print("fight crawler", "crawler " + (crawler != null && crawler.gameObject.activeSelf ? "alive" : "dead"));

            Engine.SetAxis("Horizontal", Math.Sign(Find<Checkpoint>().transform.position.x - Player().transform.position.x));
            RunUntil(() => Find<Checkpoint>().askForInputText.activeSelf, 8f);
            Engine.SetAxis("Horizontal", 0f);
            Engine.RunSeconds(0.3f);
            Tap("Interact");
            Print("save at checkpoint", "save file " + new FileInfo(Path.Combine(saveFolder, "playerStats.dat")).Length + " bytes");

            Tap("Cancel");
            Print("pause", "menu open " + GameObject.FindGameObjectWithTag("FirstMenuScreenElement").name);

            Find<HUD>().GetComponent<ButtonLogic>().GoToMainMenu();
            Engine.RunFrames(3);
            Print("main menu", "");
        }

        private static Player Player() { return Find<Player>(); }

        private static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        private static void Tap(string p_Button)
        {
            Engine.PressButton(p_Button);
            Engine.RunFrame();
            Engine.ReleaseButton(p_Button);
            Engine.RunFrames(2);
        }

        private static void RunUntil(Func<bool> p_Done, float p_MaxSeconds)
        {
            for (float t = 0f; t < p_MaxSeconds && !p_Done(); t += 1f / 60f)
                Engine.RunFrame();
        }

        private static void Print(string p_Step, string p_Detail)
        {
            Player player = Player();
            string line = p_Step + ": scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale;
            if (player != null)
            {
                line += ", player at " + player.transform.position + (player.char2D.IsGrounded ? " grounded" : " in the air")
                    + ", health " + player.GetComponent<PlayerHealth>().Health + "/" + player.GetComponent<PlayerHealth>().maxHealth
                    + ", skills: jump " + player.jump.CanUse + " air jump " + player.airjump.CanUse + " dash " + player.dash.CanUse + " stomp " + player.stomp.CanUse;
            }
            Crawler crawler = Find<Crawler>();
            if (crawler != null)
                line += ", crawler health " + crawler.GetComponent<CharacterHealth>().Health;
            line += ", save entries " + GameSaver.saveData.Count;
            Console.WriteLine(line + (p_Detail.Length > 0 ? ", " + p_Detail : ""));
        }
    }
}
