/*
 * Taps the title screen's start button and follows the game into the next scene: the Intro when
 * tutorialCompleted is 0 and the MainMenu when it is 1. The test checks that the loading overlay
 * opens first and closes last.
 */
using PlanetWars.LoadingScreen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests : EngineTest
    {
        [Theory]
        [InlineData(0, "Intro")]
        [InlineData(1, "MainMenu")]
        public void TapOnTitleScreenBringsUpTheNextSceneThroughTheLoadingOverlay(int tutorialCompleted, string next)
        {
            SceneManager.LoadScene("TitleScreen");
            Engine.Run(0.5f);
            PlayerData.Data.tutorialCompleted = tutorialCompleted;

            GameObject.Find("TapToStart").GetComponent<Button>().onClick.Invoke();
            // One step is enough for the tap to have loaded the LoadingScreen scene.
            Engine.Step();
            Assert.True(SceneManager.GetSceneByName("LoadingScreen").isLoaded);

            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == next, 30f));
            // lastLevel keeps the scene that was left, after it has been unloaded.
            Assert.Equal("TitleScreen", LoadingScreen.lastLevel);
            Assert.False(SceneManager.GetSceneByName("TitleScreen").isLoaded);
            Assert.True(Engine.RunUntil(() => !SceneManager.GetSceneByName("LoadingScreen").isLoaded, 10f));
        }
    }
}
