/*
 * Saves the player data, reloads it from disk, and shows what happens when the file cannot be
 * read. SetData(null) drops the loaded data, so the next access to PlayerData.Data reads the file
 * again. The saved text is Base64 rather than JSON.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using ElsaFen.Serialization;
using Xunit;

namespace Game.Tests
{
    public class SaveTests : EngineTest
    {
        [Fact]
        public void SaveAndReloadGoThroughTheEncryptedFile()
        {
            PlayerData.Data.playerName = "Ann";
            PlayerData.AddGold(1234);
            PlayerData.UnlockMission(1, 0);
            PlayerData.Data.boosts.Add(new Boost("goldboost", DateTime.Now.AddHours(1).ToString()));
            SerializationSystem.Data.artifactsData[ArtifactNames.Ea].currentLevel = 2;
            SerializationSystem.SaveData();

            // The save is written to dataPath/GameData/data.json. Neither the player's name nor an
            // opening brace appears in its text.
            Assert.Equal(Path.Combine(dataPath, "GameData", "data.json"), Path.GetFullPath(SerializationSystem.FilePath));
            string onDisk = File.ReadAllText(SerializationSystem.FilePath);
            Assert.DoesNotContain("\"Ann\"", onDisk);
            Assert.False(onDisk.TrimStart().StartsWith("{"));

            SerializationSystem.SetData(null);
            Assert.Equal("Ann", PlayerData.Data.playerName);
            Assert.Equal(1234, PlayerData.Data.gold);
            Assert.Equal(1234, PlayerData.Data.totalGold);
            Assert.False(PlayerData.IsMissionLocked(1, 0));
            Assert.True(PlayerData.HasActiveBoostOfType("goldboost"));
            Assert.Equal(2, ArtifactsController.GetArtifactsLevel(ArtifactNames.Ea));
            // The default first mission "0_0" is still present exactly once, alongside the
            // unlocked "1_0".
            Assert.Single(PlayerData.Data.missionsData, m => m.Key == "0_0");
        }

        /// <summary>
        /// Nothing catches a failed load: every access to the data throws, no new game replaces it,
        /// and SaveData throws too, so the damaged file stays as it is.
        /// </summary>
        [Fact]
        public void DamagedSaveFileMakesEveryLoadAndSaveThrow()
        {
            SerializationSystem.SaveData();
            byte[] saved = Convert.FromBase64String(File.ReadAllText(SerializationSystem.FilePath));
            // Cutting the last 16 decoded bytes and encoding again keeps the text valid Base64.
            // The failure therefore comes after the Base64 step.
            string truncated = Convert.ToBase64String(saved, 0, saved.Length - 16);
            File.WriteAllText(SerializationSystem.FilePath, truncated);
            SerializationSystem.SetData(null);

            Assert.ThrowsAny<CryptographicException>(() => PlayerData.Data);
            Assert.ThrowsAny<CryptographicException>(() => PlayerData.Data);
            Assert.ThrowsAny<CryptographicException>(() => SerializationSystem.SaveData());
            Assert.Equal(truncated, File.ReadAllText(SerializationSystem.FilePath));

            // Plain JSON is not Base64, and loading it is refused with a FormatException instead
            // of being read.
            File.WriteAllText(SerializationSystem.FilePath, "{ \"playerData\": { \"gold\": 5 } }");
            Assert.Throws<FormatException>(() => PlayerData.Data);
        }
    }
}
