/*
 * Checks data loading, text localization and sound muting against the running engine. The
 * localization test changes the language through a Dropdown with LanguageSettings. It expects
 * plain and formatted LocalizationText labels to update without being set again, and the choice to
 * be stored under the Language preference; the finally block resets the index for later tests. The
 * data test reads the universe asset and a path with no asset. The sound test checks that no sound
 * object is created while sound is muted.
 */
using ElsaFen.Data;
using ElsaFen.Localization;
using ElsaFen.Serialization;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DataAndLocalizationTests : EngineTest
    {
        [Fact]
        public void TextsFollowTheLanguageChosenInSettings()
        {
            // Index 0 is the language in which PLAY_TEXT reads Play.
            LocalizationSystem.Index = 0;
            try
            {
                Assert.Equal("Play", LocalizationSystem.GetText("PLAY_TEXT"));
                // An unknown key comes back unchanged as the text.
                Assert.Equal("NO_SUCH_KEY", LocalizationSystem.GetText("NO_SUCH_KEY"));

                GameObject label = new GameObject("Label");
                label.AddComponent<Text>();
                LocalizationText plain = label.AddComponent<LocalizationText>();
                plain.Key = "PLAY_TEXT";
                GameObject levelLabel = new GameObject("Level");
                levelLabel.AddComponent<Text>();
                LocalizationText formatted = levelLabel.AddComponent<LocalizationText>();
                formatted.Key = "LEVEL_FORMAT";
                // FillText formats LEVEL_FORMAT with 3, giving Level 3 in the first language and
                // Poziom 3 in the second.
                formatted.FillText(3);
                Assert.Equal("Play", plain.textComponent.text);
                Assert.Equal("Level 3", formatted.textComponent.text);

                GameObject settings = new GameObject("Language");
                Dropdown dropdown = settings.AddComponent<Dropdown>();
                settings.AddComponent<LanguageSettings>();
                // One engine step runs before the value changes, so LanguageSettings has started
                // by then.
                Engine.Step();
                // Choosing option 1 switches the language for GetText and for both labels already
                // on screen.
                dropdown.value = 1;

                Assert.Equal("Graj", LocalizationSystem.GetText("PLAY_TEXT"));
                Assert.Equal("Graj", plain.textComponent.text);
                Assert.Equal("Poziom 3", formatted.textComponent.text);
                Assert.Equal(1, PlayerPrefs.GetInt("Language"));
            }
            finally
            {
                LocalizationSystem.Index = 0;
            }
        }

        [Fact]
        public void UniverseIsLoadedWithItsPlanetsNumbered()
        {
            Universe universe = DataCenter.universe.Get;
            // Five planets, each with planetIndex equal to its place in the list.
            Assert.Equal(5, universe.planets.Count);
            for (int i = 0; i < universe.planets.Count; i++)
            {
                Assert.Equal(i, universe.planets[i].planetIndex);
            }
            // A path with no asset gives null from Get instead of throwing.
            Assert.Null(new ResourcesObj<Universe>("DATA/NO_SUCH_ASSET").Get);
        }

        [Fact]
        public void SoundsAreSilentWhileMuted()
        {
            PlayerData.Data.soundMuted = 1;
            SoundSystem.Play2DSound(SoundId.ButtonClick);
            SoundSystem.Play3DSound(Sound3DId.EnemyExplosion, Vector3.zero);
            // While muted, neither the 2D sound object nor the 3D one named after its id exists.
            Assert.Null(GameObject.Find("SoundSystem"));
            Assert.Null(GameObject.Find("Sound3D EnemyExplosion"));

            PlayerData.Data.soundMuted = 0;
            SoundSystem.Play2DSound(SoundId.ButtonClick);
            SoundSystem.Play3DSound(Sound3DId.EnemyExplosion, Vector3.zero);
            // Once unmuted, both objects exist and are playing.
            Assert.True(GameObject.Find("SoundSystem").GetComponent<AudioSource>().isPlaying);
            Assert.True(GameObject.Find("Sound3D EnemyExplosion").GetComponent<AudioSource>().isPlaying);
        }
    }
}
