using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
#if HeyZap
using Heyzap;
#endif
namespace ElsaFen.Ads
{
    public static class AdsSystem
    {
        public static Dictionary<AdConfigurationId, AdConfiguration> AdsConfiguration = new Dictionary<AdConfigurationId, AdConfiguration>();

        public const string PATH = "Ads/AdsConfiguration.json";

        public static void LoadFile()
        {
            var order = new List<DownloadHelper.Source>
            {
                DownloadHelper.Source.GoogleDrive,
                DownloadHelper.Source.Resources,
                DownloadHelper.Source.StreamingAssets,
            };

            LoadFile(order);
        }

        public static void LoadFile(List<DownloadHelper.Source> order)
        {           
            var helper = new DownloadHelper(PATH, "https://config.example/document/d/ADS_CONFIG_DOCUMENT_ID", order, "export?format=txt");
            helper.DownloadFile(HandleDownloadEnd);
        }

        private static void HandleDownloadEnd(string result, DownloadHelper.Source source, string error)
        {
            try
            {
                var config = JsonConvert.DeserializeObject<AdsSettings.AdsConfig>(result.Trim());
                DataCenter.adsSettings.Get.config = config;
                AdsConfiguration = config.tagsConfiguration.ToDictionary(x => x.tag, y => y);
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception during parse json from {0} to ads config.\n{1}", source, ex);
                if (source == DownloadHelper.Source.GoogleDrive)
                {
                    var order = new List<DownloadHelper.Source>
                    {
                        DownloadHelper.Source.Resources,
                        DownloadHelper.Source.StreamingAssets,
                    };
                    LoadFile(order);
                }
            }
        }

        private static void Save(string json)
        {
            var resourses = string.Format("{0}/Resources/{1}.csv", Application.dataPath, PATH);
            var stream = string.Format("{0}/StreamingAssets/{1}", Application.dataPath, PATH);

            Directory.CreateDirectory(string.Format("{0}/Resources/Ads", Application.dataPath));
            File.WriteAllText(resourses, json);

            Directory.CreateDirectory(string.Format("{0}/StreamingAssets/Ads", Application.dataPath));
            File.WriteAllText(stream, json);
        }
    } 
}
