#if HeyZap
using Heyzap;
#endif
using PlanetWars;
using PlanetWars.GUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ElsaFen.Ads
{
    public class AdsHelper : ButtonExtension<Button>
    {
        public UnityEvent OnFinished;
        public Action OnGrantReward;
        public Action<string> OnFinishedAdProcess;

        [SerializeField] private AdConfigurationId configId;
        [SerializeField] private LoadingButton loadingButton;

        private AdConfiguration configuration;
        private bool showAd;
        private bool inited;
        private bool inProgress;
        private AdType type;
        private static AdConfigurationId lastWachedAd = AdConfigurationId.None;

        #region Unity lifecycle

        private void OnEnable()
        {
            if (!inited)
                Initialize();

            if (configuration != null && configuration.prewarm == true)
                Fetch();
        }

        private void OnDisable()
        {
            ClearDisplayListenerByType();
            inited = false;
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause == false)
            {
                EnableLoadingButton();

                if (lastWachedAd == configId)
                    CloseAd(null);
            }
        }

        #endregion

        private void Initialize()
        {
            AdsSystem.AdsConfiguration.TryGetValue(configId, out configuration);

            if (configuration == null)
            {
                Debug.LogWarningFormat("ADS - [GO:\"{0}\"] AdsHelper configuration on game object {0} is null !!", name);
                return;
            }

            type = configuration.WhatAdShow();
            inited = true;

            Debug.LogFormat("ADS - [GO:\"{0}\"] Choosed ad type: {1}", name, type);
        }

        public void Fetch()
        {
            if (inited == false)
                Initialize();

            if (configuration == null)
            {
                CloseAd("Configuration is null");
                return;
            }

            if (type == AdType.None)
            {
                CloseAd(null);

                Debug.LogFormat("ADS - [GO:\"{0}\"] Skip ad : {1}", name, type);
                return;
            }

            Debug.LogFormat("ADS - [GO:\"{0}\"] Fatch ad : {1}", name, type);

            if (IsAvailable() == false)
                FetchAdByType();
        }

        public void ShowAd()
        {
            if (inited == false)
                Initialize();

            inProgress = true;

            if (configuration == null)
            {
                CloseAd("Configuration is null");
                return;
            }
            
			if (type == AdType.None || (PlayerData.HasNonConsumableItem("removeads")  && configuration.adType != AdType.RewardedVideo))
			{
                CloseAd(null);
                Debug.LogFormat("ADS - [GO:\"{0}\"] Skip ad : {1}", name, type);
				return;
			}

			Debug.LogFormat("ADS - [GO:\"{0}\"] Show ad : {1}", name, type);
			
			StopAllCoroutines();
            StartCoroutine(TimeExpired());

            ClearDisplayListenerByType();
            SetDisplayListenerByType();

            if (IsAvailable() == true)
            {
                AnalyticsWrapper.LogEvent("AdStartWatching", new Dictionary<string, object>
                {
                {"configId", configId.ToString()}
                }
                );
                ShowAdByType();
            }
            else
            {
                showAd = true;
                Fetch();
            }
        }

        public void CloseAd(string error)
        {
            if (inProgress == false)
                return;

            inProgress = false;

            if (error == null)
            {
                if (type != AdType.None)
                {
                    AnalyticsWrapper.LogEvent("AdClosed", new Dictionary<string, object>
                    {
                    {"configId", configId.ToString()}
                    }
                    );
                }
            }
            else
            {
                Debug.LogFormat("ADS ERROR - [GO:\"{0}\"] {1} \n configuration: {2} \n tag: {3}", name, error, configId, tag);
            }

            OnFinished.Invoke();

            if (OnFinishedAdProcess != null)
                OnFinishedAdProcess(error);

            showAd = false;
        }

        /// <summary>
        /// Handle lisnener events. Not use "params" because AdDisplayListener not use it
        /// </summary>
        /// <param name="state"></param>
        private void AdStateLisnener(string state, string tag)
        {
            // may still be called after the GO has been removed from the hierarchy
            if (gameObject == null || tag != configId.ToString())
                return;

            Debug.LogFormat("ADS - [GO:\"{0}\"] Change ad state: {1} \n tag: {2}", name, state, tag);

#if HeyZap
            if (state == "fetch_failed")
                CloseAd("fetch_failed");

            else if (state == "available")
            {
                if (showAd == true && inProgress == true)
                    ShowAdByType();
            }

            else if (state == "incentivized_result_complete")
            {
                
                Debug.LogFormat("ADS - [GO:\"{0}\"] Grant Reward {1}", name, state, tag);
                if (OnGrantReward != null)
                    OnGrantReward.Invoke(); 
            }

#elif Yandex
#endif //HeyZap
        }

        protected void EnableLoadingButton()
        {
            if (loadingButton)
                loadingButton.OnLoadFinished(true);
        }

        private IEnumerator SimulateSuccess()
        {
            yield return new WaitForSecondsRealtime(12f);
            CloseAd(null);
            if (OnGrantReward != null)
                OnGrantReward.Invoke(); 
        }

        private IEnumerator TimeExpired()
        {
            yield return new WaitForSecondsRealtime(DataCenter.adsSettings.Get.config.maxWaitTime);

            if (inProgress == true)
                CloseAd("Time Expired");
        }


        #region Tags
        public void FetchAdByType()
        {
            switch (type)
            {
                case AdType.Interstitial:
#if HeyZap
                    HZInterstitialAd.Fetch(configuration.tag.ToString());
#elif Yandex
#endif //HeyZap
                    break;
                case AdType.Video:
#if HeyZap
                    HZVideoAd.Fetch(configuration.tag.ToString());
#elif Yandex
#endif //HeyZap
                    break;
                case AdType.RewardedVideo:
#if HeyZap
                    HZIncentivizedAd.Fetch(configuration.tag.ToString());
#elif Yandex
#endif //HeyZap
                    break;
                default:
                    break;
            }
        }

        public void ShowAdByType()
        {
            lastWachedAd = configId;

            switch (type)
            {
                case AdType.Interstitial:
#if HeyZap
                    HZInterstitialAd.ShowWithOptions(new HZShowOptions { Tag = configuration.tag.ToString() });
#elif Yandex
#endif //HeyZap
                    break;
                case AdType.Video:
#if HeyZap
                    HZVideoAd.ShowWithOptions(new HZShowOptions { Tag = configuration.tag.ToString() });
#elif Yandex
#endif //HeyZap
                    break;
                case AdType.RewardedVideo:
#if HeyZap
                    HZIncentivizedAd.ShowWithOptions(new HZIncentivizedShowOptions { Tag = configuration.tag.ToString() });
#elif Yandex
#endif //HeyZap
                    break;
                case AdType.Baner_Bottom:
#if HeyZap
                    HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Tag = configuration.tag.ToString(), Position = "bottom" });
#elif Yandex
#endif //HeyZap
                    break;
                case AdType.Baner_Top:
#if HeyZap
                    HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Tag = configuration.tag.ToString(), Position = "top" });
#elif Yandex
#endif //HeyZap
                    break;
                default:
                    break;
            }
        }

        public bool IsAvailable()
        {
#if HeyZap
            switch (type)
            {
                case AdType.Interstitial:

                    return (HZInterstitialAd.IsAvailable());

                case AdType.Video:

                    return (HZVideoAd.IsAvailable());

                case AdType.RewardedVideo:

                    return (HZIncentivizedAd.IsAvailable());

                case AdType.Baner_Bottom:

                    return true;

                case AdType.Baner_Top:

                    return true;

                default:
                    return false;
            }
#elif Yandex
            return false;
#else
            return false;
#endif //HeyZap
        }

        public void SetDisplayListenerByType()
        {
#if HeyZap
            switch (type)
            {
                case AdType.Interstitial:

                    HZInterstitialAd.adDisplayListener += AdStateLisnener;

                    break;

                case AdType.Video:

                    HZVideoAd.adDisplayListener += AdStateLisnener;

                    break;

                case AdType.RewardedVideo:

                    HZIncentivizedAd.adDisplayListener += AdStateLisnener;

                    break;

                case AdType.Baner_Bottom:

                    HZBannerAd.adDisplayListener += AdStateLisnener;

                    break;

                case AdType.Baner_Top:

                    HZBannerAd.adDisplayListener += AdStateLisnener;

                    break;

                default:
                    break;
            }
#elif Yandex
#endif //HeyZap
        }

        public void ClearDisplayListenerByType()
        {
#if HeyZap
            switch (type)
            {
                case AdType.Interstitial:

                    HZInterstitialAd.adDisplayListener -= AdStateLisnener;

                    break;

                case AdType.Video:

                    HZVideoAd.adDisplayListener -= AdStateLisnener;

                    break;

                case AdType.RewardedVideo:

                    HZIncentivizedAd.adDisplayListener -= AdStateLisnener;

                    break;

                case AdType.Baner_Bottom:

                    HZBannerAd.adDisplayListener -= AdStateLisnener;

                    break;

                case AdType.Baner_Top:

                    HZBannerAd.adDisplayListener -= AdStateLisnener;

                    break;

                default:
                    break;
            }
#elif Yandex
#endif //HeyZap
        }
        #endregion
    }
}
