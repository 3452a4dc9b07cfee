/*
 * Planet carousel for the mission menu: one sprite per universe planet is spawned on a circle
 * around this object. Selecting a planet brightens it, dims the previous one, moves the shared
 * canvas onto it and sets a target yaw that Update eases toward every frame. Selection writes
 * RefsCenter.CurrentPlanetIndex, and Start selects the player's last planet. Next and Previous
 * wrap at the ends, and every selection is ignored while lockSwitch is set.
 */
using PlanetWars.Data;
using UnityEngine;

namespace PlanetWars.GUI
{
    public class MissionPlanetChange : MonoBehaviour
    {
        [Space(20)]
        public GameObject planetPrefab;
        public GameObject planetCanvas;
        public float distanceFromCenter;
        public float rotationSpeed = 1.0f;
        /// <summary>
        /// Current yaw in degrees, eased by Update toward rotateAngle.
        /// </summary>
        private float lerpAng = 1f;

        private SpriteRenderer[] planets;
        private float rotateAngle;
        private SpriteRenderer selectedPlanet;
        private int selectedId;
        private float deltaSum;
        private float deltaChange;
        private float touchDeltaPos;
        public bool lockSwitch;
        public GameObject nextButton;
        public GameObject prevButton;

        private void Start()
        {
            // LerpAngle treats 420 as 60 degrees away from the start, so this moves only
            // 59·deltaTime degrees; for example, with deltaTime 0.02 it goes from 1 to about 2.18.
            lerpAng = Mathf.LerpAngle(lerpAng, 420f, 1f * Time.deltaTime);

            // Sized before GeneratePlanets because CalculateAngle divides by planets.Length.
            planets = new SpriteRenderer[DataCenter.universe.Get.planets.Count];
            GeneratePlanets();
            Select(PlayerData.Data.lastPlanetId);
        }

        public void GeneratePlanets()
        {
            // Each planet starts distanceFromCenter along local −X and is then rotated about the
            // world up axis through this object by its own angle. Since every angle depends only
            // on i, the backward loop changes only the order in which children are spawned.
            for (int i = DataCenter.universe.Get.planets.Count - 1; i >= 0; --i)
            {
                Planet currentPlanet = DataCenter.universe.Get.planets[i];
                GameObject spawnedPlanet = Instantiate(planetPrefab, transform.position, Quaternion.identity, transform);
                spawnedPlanet.transform.localPosition = new Vector3(-distanceFromCenter, 0, 0);
                spawnedPlanet.transform.RotateAround(transform.position, Vector3.up, CalculateAngle(i));

                planets[i] = spawnedPlanet.GetComponent<SpriteRenderer>();
                planets[i].sprite = currentPlanet.planetMaterial;
                DimMaterial(planets[i]);
            }
        }

        /// <summary>
        /// Next steps down and Previous steps up, each wrapping around. With 4 planets, Next from 0
        /// selects 3 and Previous from 3 selects 0.
        /// </summary>
        public void Next()
        {
            int nextId = selectedId - 1;
            if (nextId < 0)
            {
                nextId = planets.Length - 1;
            }
            Select(nextId);
        }

        public void Previous()
        {
            int nextId = selectedId + 1;
            if (nextId >= planets.Length)
            {
                nextId = 0;
            }
            Select(nextId);
        }

        public void Select(int index)
        {
            if (!lockSwitch)
            {
                selectedId = index;
                if (selectedPlanet != null)
                {
                    DimMaterial(selectedPlanet);
                }
                selectedPlanet = planets[selectedId];
                BrightenMaterial(selectedPlanet);
                SetCanvas();
                // Negating the placement angle makes the carousel's yaw cancel that planet's
                // offset. With 4 planets, index 1 is placed at −90°, so the target becomes 90°.
                rotateAngle = -CalculateAngle(selectedId);
                RefsCenter.CurrentPlanetIndex = index;
                // With fewer than two planets both arrows are hidden; nothing here shows them
                // again.
                if (DataCenter.universe.Get.planets.Count < 2)
                {
                    nextButton.SetActive(false);
                    prevButton.SetActive(false);
                }
            }
        }

        private void SetCanvas()
        {
            SpriteRenderer planet = planets[selectedId];
            // The canvas is reparented onto the selected sprite, turned 180° about Y, pushed 0.5
            // along local Z and given unit scale.
            planetCanvas.transform.SetParent(planet.transform);
            planetCanvas.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            planetCanvas.transform.localScale = Vector3.one;
            planetCanvas.transform.localPosition = new Vector3(0, 0, 0.5f);
        }

        private void Update()
        {
            // LerpAngle takes the shorter way round: from 0 toward 270 it turns through −90.
            // Moving rotationSpeed·deltaTime of the remaining gap each frame slows the turn as it
            // nears the target.
            lerpAng = Mathf.LerpAngle(lerpAng, rotateAngle, rotationSpeed * Time.deltaTime);
            gameObject.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, lerpAng, transform.localEulerAngles.z);
        }

        private void DimMaterial(SpriteRenderer material)
        {
            // Unselected planets are tinted dark grey (54 of 255 per channel); the selected one
            // uses full white.
            material.color = new Color32(54, 54, 54, 255);
        }

        private void BrightenMaterial(SpriteRenderer material)
        {
            material.color = new Color32(255, 255, 255, 255);
        }

        private float CalculateAngle(int index)
        {
            // Planets are spaced evenly; with 5 planets the angles are 0, −72, −144, −216 and
            // −288.
            return (-360f / planets.Length) * index;
        }

        public void LockSwitchPlanets(bool lockBool)
        {
            lockSwitch = lockBool;
        }
    }
}
