/*
 * Keeps the player's energy between zero and a level-dependent maximum and refills it over real
 * time. A single persistent instance runs two once-per-second loops: one adds a fraction of an
 * energy point, the other drops expired boosts. When the app pauses it schedules local
 * notifications and stores the pause time. On resume, and once at start, the time away is turned
 * into energy and the stored time is cleared. Static helpers let other code spend, check and fill
 * energy, and two static events report changes and reaching the maximum.
 */
using System.Collections;
using System.Collections.Generic;
using ElsaFen.Localization;
using ElsaFen.Serialization;
using UnityEngine;

namespace PlanetWars.GameCore.Energy
{
    public class EnergyController : MonoBehaviour
    {
        public static System.Action<float> OnEnergyValueCheanged = (a) => { };
        public static System.Action OnEnergyRefilled = () => { };
        /// <summary>
        /// Shared by all instances: the first to wake sets it, and later ones remove themselves.
        /// </summary>
        private static bool exist;

        
        public static bool dontUseEnergy = false;

        void Awake()
        {
            if (exist)
            {
                // Destroys only this component, leaving its GameObject in place.
                Destroy(this);
            }
            else
            {
                DontDestroyOnLoad(this);
                exist = true;
            }
        }

        void Start()
        {
            StartCoroutine(FillEnergy());
            StartCoroutine(CheckBoostsExpiration());

            // Also credits time spent away before this launch, using the time stored at the last
            // pause.
            AddEnergyAfterPause();
            
        }

        IEnumerator CheckBoostsExpiration()
        {
            List<Boost> boostsToRemove = new List<Boost>();
            while (true)
            {
                foreach (var boost in PlayerData.Data.boosts)
                {
                    // Boosts are collected first and removed afterwards, because removing from a
                    // list during its foreach throws.
                    if (System.DateTime.Parse(boost.expiresAt) < System.DateTime.Now)
                    {
                        boostsToRemove.Add(boost);
                    }
                }

                RemoveBoosts(boostsToRemove);
                boostsToRemove.Clear();
                yield return new WaitForSecondsRealtime(1);
            }
        }

        void RemoveBoosts(List<Boost> boostsToRemove)
        {
            foreach (var boost in boostsToRemove)
            {
                PlayerData.Data.boosts.Remove(boost);
            }

            // Raised on every check, even when no boost expired.
            OnEnergyRefilled();
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                CreateNotifications();
            }
            else
            {
                AddEnergyAfterPause();
            }
        }

        void AddEnergyAfterPause()
        {


            Notifications.ClearAll();

            if (PlayerData.Data.lastEnergyAddTime != string.Empty)
            {
                System.TimeSpan timeSpan = System.DateTime.Now.Subtract(System.DateTime.Parse(PlayerData.Data.lastEnergyAddTime));
                // Example: 600 s away, an active boost (2), secondsToRefillOneEnergy 300 and an
                // artifact multiplier of 0.2 (factor 0.8) give 600*2/(300*0.8) = 5 energy.
                float energyBoost = PlayerData.HasActiveBoostOfType("energyboost") ? 2 : 1;
                float artifactBoost = 1f - ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Natori);
                AddEnargy(((float)timeSpan.TotalSeconds * energyBoost) / (DataCenter.coreData.Get.energy.secondsToRefillOneEnergy * artifactBoost));
                // Clearing the stored time stops the same pause from being credited twice.
                PlayerData.Data.lastEnergyAddTime = string.Empty;
            }
        }

        static void CreateNotifications()
        {
            Notifications.ClearAll();

            // The delay is the number of seconds from now until nextDailyRewardTime.
            if (PlayerData.Data.nextDailyRewardTime != string.Empty)
            {
                PlayerData.Data.lastDailyNotificationId = Notifications.CreateNotification((float)System.DateTime.Parse(PlayerData.Data.nextDailyRewardTime).Subtract(System.DateTime.Now).TotalSeconds, "Galaxy Hunters", LocalizationSystem.GetText("NOTIF_DAILYREWARD"));
            }

            if (TimeToRefill() > 0)
            {
                PlayerData.Data.lastEnergyNotificationId = Notifications.CreateNotification(TimeToRefill(), "Galaxy Hunters", LocalizationSystem.GetText("NOTIF_ENERGY"));
            }

            // This reminder is always scheduled, and the timestamp written next is what
            // AddEnergyAfterPause later measures from.
            PlayerData.Data.lastReturnNotificationId = Notifications.CreateNotification(345600, "Galaxy Hunters", LocalizationSystem.GetText("NOTIF_RETURN"));
            PlayerData.Data.lastEnergyAddTime = System.DateTime.Now.ToString();
            SerializationSystem.SaveData();
        }

        IEnumerator GetTime()
        {
            WWW www;
            www = new WWW("https://www.google.pl");
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                var date = www.responseHeaders["DATE"];
                System.DateTime dateTime = System.DateTime.Parse(date);
                Debug.Log("DateTime " + dateTime);
                CalculateTime(dateTime);
            }
            else
            {
                Debug.Log("www.error " + www.error);
            }
            Debug.Log("DateTime " + System.DateTime.Now);
        }

        void CalculateTime(System.DateTime dTime)
        {

        }

        IEnumerator FillEnergy()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(1);
                float multiplier = PlayerData.HasActiveBoostOfType("energyboost") ? 2 : 1;
                float artifactBoost = 1f - ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Natori);
                // With no boosts and secondsToRefillOneEnergy 300, each tick adds 1/300, which is
                // one point per 300 real seconds; the time scale does not slow it.
                AddEnargy(multiplier / (DataCenter.coreData.Get.energy.secondsToRefillOneEnergy * artifactBoost));
            }
        }

        public static float TimeToRefill()
        {
            float multiplier = PlayerData.HasActiveBoostOfType("energyboost") ? 2 : 1;
            float artifactBoost = 1f - ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Natori);
            // Example: maximum 28, energy 15, 300 s per point and no boosts give 13*300/1 = 3900
            // seconds.
            return ((GetMaxEnergyLevel() - PlayerData.Data.energy) * (DataCenter.coreData.Get.energy.secondsToRefillOneEnergy * artifactBoost)) / multiplier;
        }

        public static void AddEnargy(float value)
        {
            // When energy use is switched off, only spending is ignored; gains still apply.
            if(dontUseEnergy && value < 0)
            {
                return;
            }

            PlayerData.Data.energy += value;
            PlayerData.Data.energy = Mathf.Clamp(PlayerData.Data.energy, 0, GetMaxEnergyLevel());

            OnEnergyValueCheanged(PlayerData.Data.energy);

            // Once energy is full, FillEnergy's every-second additions keep arriving here, so
            // OnEnergyRefilled fires each second while energy stays at the maximum.
            if (PlayerData.Data.energy >= GetMaxEnergyLevel())
            {
                OnEnergyRefilled();
            }
        }

        public static bool IsEnergyFull()
        {
            return PlayerData.Data.energy >= GetMaxEnergyLevel();
        }

        public static bool IsEnoughEnergy(float value)
        {
            // Having exactly value left is enough.
            return PlayerData.Data.energy - value >= 0;
        }

        public static float GetMaxEnergyLevel()
        {
            // Example: a base capacity of 20, level 5 and 3 extra capacity give 28.
            return DataCenter.coreData.Get.energy.startEnergyCapacity + PlayerData.Level + PlayerData.Data.aditionalEnergyCapacity;
        }

        public static void SetEnergyToMax()
        {
            // Sets the value directly, so neither energy event is raised. The notification call
            // also stamps the energy time and saves.
            PlayerData.Data.energy = GetMaxEnergyLevel();
            CreateNotifications();
        }
    }
}
