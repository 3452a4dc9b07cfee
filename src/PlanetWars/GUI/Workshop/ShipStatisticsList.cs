/*
 * Gives each statistic row one public field of ShipStatistics, found by reflection, when the list
 * wakes. Item i gets field i, so the order of items sets which statistic each row shows.
 */
using System.Reflection;
using PlanetWars.Data;
using PlanetWars.GUI.SelectionList;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI.Workshop
{
    public class ShipStatisticsList : SelectionList.SelectionList
    {
        [SerializeField]
        private System.Collections.Generic.List<StatisticItem> items;

        void Awake()
        {

            FieldInfo[] fields = typeof(ShipStatistics).GetFields();

            for (int i = 0; i < items.Count; i++)
            {
                items[i].SetData(fields[i]);
            }
        }
    }
}
