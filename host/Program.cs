using System;
using PlanetWars.GUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start: does the engine's part. Opens the TitleScreen scene, runs frames, taps the title
    /// screen's button and runs until the loading overlay has brought up the next scene.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            Console.WriteLine("[host] opening TitleScreen");
            SceneManager.LoadScene("TitleScreen");
            Engine.Run(1f);
            Console.WriteLine("[host] signed in: " + Social.localUser.authenticated + " as " + Social.localUser.userName);
            Console.WriteLine("[host] ads started with publisher id: " + Heyzap.HeyzapAds.PublisherId);

            Console.WriteLine("[host] tap on the title screen");
            GameObject.Find("TapToStart").GetComponent<Button>().onClick.Invoke();

            bool arrived = Engine.RunUntil(() => IsNextSceneUp(), 30f);
            Console.WriteLine("[host] active scene: " + SceneManager.GetActiveScene().name);
            Engine.RunUntil(() => !SceneManager.GetSceneByName("LoadingScreen").isLoaded, 10f);
            Console.WriteLine("[host] loading overlay closed: " + !SceneManager.GetSceneByName("LoadingScreen").isLoaded);
            return arrived ? 0 : 1;
        }

        public static bool IsNextSceneUp()
        {
            string name = SceneManager.GetActiveScene().name;
            return name == "MainMenu" || name == "Intro";
        }
    }
}
