/*
 * Gives an enemy or destructible object a shield worth shieldHp points. Start subscribes to
 * OnReceivedDamage and, if shield points remain, instantiates shieldPrefab as a child and keeps
 * its EnemyShield. Every damage event is subtracted from the points; at zero or below, the handler
 * unsubscribes and asks EnemyShield to destroy itself. ShieldHit shows the shield bulb and casts a
 * ray from the player toward the shield on layer 18. Glow and SelectObject animate the _GlowColor
 * of child meshes that use one particular shader along an AnimationCurve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlanetWars.Enemies;

namespace PlanetWars.Enemies.AI {
    public class Shield : EnemyBehaviour {
        [HideInInspector]
        public GameObject shieldObject;
        [HideInInspector]
        public EnemyShield enemShield;

        public float shieldHp;
        public bool isShieldAvailable { get { return (shieldHp > 0f); } }

        [Header("SHIELD & GLOW")]
        public GameObject shieldPrefab;

        public Color glowColor;
        public AnimationCurve glowAnimation;

        DestructibleObject destructibleObject;

        private List<MeshRenderer> m_glowMeshes;
        bool glow;

        private void Start() {
            // Without an IntelligentEnemy, the component falls back to a DestructibleObject on the
            // same GameObject, and the handler is hooked only if one exists.
            if(!intelligentEnemy) {
                destructibleObject = GetComponent<DestructibleObject>();
            }
            else {
                destructibleObject = intelligentEnemy;
            }

            if(destructibleObject) {
                destructibleObject.OnReceivedDamage += OnReceivedDamageHandler;
            }

            if(isShieldAvailable)
                CreateShield();
        }

        private void OnDestroy() {
            if(destructibleObject) {
                destructibleObject.OnReceivedDamage -= OnReceivedDamageHandler;
            }
        }

        private void OnReceivedDamageHandler(float dmg) {
            shieldHp -= dmg;

            if(shieldHp <= 0f) {
                // After unsubscribing, further damage no longer changes shieldHp, which keeps its
                // last value. For example, a 15-point hit on 10 leaves -5.
                destructibleObject.OnReceivedDamage -= OnReceivedDamageHandler;
                if(enemShield)
                    enemShield.DestroyShield();
            }
        }

        private void CreateShield() {
            // The shield spawns at this position with the prefab's own rotation. It is then
            // parented so it follows the enemy, keeping its world pose.
            shieldObject = Instantiate(shieldPrefab, transform.position, shieldPrefab.transform.rotation);
            enemShield = shieldObject.GetComponent<EnemyShield>();
            shieldObject.transform.parent = transform;
        }

        private void TurnOffShield() {
            if(shieldObject != null) {
                shieldObject.transform.GetChild(0).gameObject.SetActive(false);
                shieldObject.SetActive(false);
            }
        }

        public void ShieldHit(float dist, bool snaped) {
            if(isShieldAvailable) {
                // The bulb is shown only while it is invisible, so repeated hits do not restart
                // it.
                if(enemShield != null && enemShield.BulbVisibility == EShieldBehavior.INVISIBLE) {
                    enemShield.ShowBulb();
                }

                RaycastHit hit;
                Vector3 raycastDir = Vector3.zero;

                // A snapped shot or a missing player ship uses the camera-to-shield direction
                // instead of the ship's aim; without a ship the ray starts at the camera.
                if(snaped || !RefsCenter.PlayerShip) {
                    raycastDir = transform.position - Camera.main.transform.position;
                }
                else {
                    raycastDir = RefsCenter.PlayerShip.PlayerTargettingDir;
                }

                // The ray starts at the ship's targeting start position, or at the camera when
                // there is no ship. It tests only layer 18, up to dist, and includes triggers.
                if(Physics.Raycast(RefsCenter.PlayerShip ? RefsCenter.PlayerShip.PlayerTargettingStartPos : Camera.main.transform.position, raycastDir, out hit, dist, 1 << 18, QueryTriggerInteraction.Collide)) {
                    if(!hit.collider.CompareTag("Shield"))
                        return; //shot other part of the ship (SquehSquehBlend mesh)
                }
            }
        }

        private List<MeshRenderer> glowMeshes {
            get {
                // The list is built once on first use and cached, so renderers added later are
                // never included.
                if(m_glowMeshes == null) {
                    m_glowMeshes = new List<MeshRenderer>();
                    var mms = transform.GetComponentsInChildren<MeshRenderer>();

                    for(var i = 0; i < mms.Length; i++) {
                        // Reading .material gives each renderer its own material instance, so
                        // later SetColor calls affect only this object.
                        if(mms[i].material != null && mms[i].material.shader.name == "Artist/GlowSurface")
                            m_glowMeshes.Add(mms[i]);
                    }
                }

                return m_glowMeshes;
            }
        }

        private void Glow() {
            // While a glow animation is running, further Glow calls are ignored.
            if(glow)
                return;

            StopAllCoroutines();

            if(glowMeshes != null || glowMeshes.Count > 0) {
                for(int i = 0; i < glowMeshes.Count; i++) {
                    // Every glow mesh starts from the glow colour with zero alpha before the
                    // animation begins.
                    glowMeshes[i].material.SetColor("_GlowColor", new Color(glowColor.r, glowColor.g, glowColor.b, 0));
                }
            }

            StartCoroutine(GlowAnimation(glowColor, glowAnimation));
        }

        /// <summary> Get hit effect's glow color and animation from HittingObject </summary>
        private IEnumerator GlowAnimation(Color glowColor, AnimationCurve anim) {
            glow = true;

            if(anim != null && anim.length > 0) {
                float tempTime = 0f;
                // The animation lasts until the curve's last key. Keys at 0, 0.2 and 0.5 give a
                // 0.5 s glow.
                float glowAnimLenght = anim.keys[anim.length - 1].time;

                // This wait does not advance tempTime, so the full glow plays once the object is
                // being rendered.
                while(!destructibleObject.IsRendered) {
                    yield return new WaitForEndOfFrame();
                }

                if(glowMeshes != null || glowMeshes.Count > 0) {
                    while(tempTime < glowAnimLenght) {
                        for(int i = 0; i < glowMeshes.Count; i++) {
                            // Only alpha changes: it runs from 0 up to glowColor's alpha. A curve
                            // value of 0.5 gives half of that alpha.
                            glowMeshes[i].material.SetColor("_GlowColor", Color.Lerp(new Color(glowColor.r, glowColor.g, glowColor.b, 0), glowColor, anim.Evaluate(tempTime)));
                        }

                        tempTime += Time.deltaTime;
                        yield return new WaitForEndOfFrame();
                    }

                    for(int i = 0; i < glowMeshes.Count; i++) {
                        glowMeshes[i].material.SetColor("_GlowColor", new Color(glowColor.r, glowColor.g, glowColor.b, 0));
                    }
                }
            }

            glow = false;
        }

        public void SelectObject(Color selectColor, AnimationCurve selectAnim) {
            // Unlike Glow, selection interrupts a glow that is already running and starts its own.
            StopAllCoroutines();

            if(glowMeshes != null || glowMeshes.Count > 0) {
                for(int i = 0; i < glowMeshes.Count; i++) {
                    // The reset uses the component's glowColor, not selectColor. The animation
                    // that follows uses the colour passed in.
                    glowMeshes[i].material.SetColor("_GlowColor", new Color(glowColor.r, glowColor.g, glowColor.b, 0));
                }
            }

            StartCoroutine(GlowAnimation(selectColor, selectAnim));
        }
    }
}
