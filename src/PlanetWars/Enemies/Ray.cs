/*
 * Beam with a trigger capsule and sphere that deals damage over time. Setup sizes it from
 * RaySettings and ties it to a barrel. Fire switches the visuals, colliders and sound on, and Stop
 * switches them off and resets the length. Each frame the beam follows the barrel. While it
 * touches the player, an ally or terrain, it is cut at the contact point; otherwise it grows
 * toward full length. The trigger callbacks count contacts and track the damaged ally and the
 * contact point.
 */
using UnityEngine;

namespace PlanetWars.Enemies
{
    public class Ray : MonoBehaviour
    {
        [SerializeField]
        private CapsuleCollider capsuleCollider;
        [SerializeField]
        private SphereCollider sphereCollider;
        [SerializeField]
        private AudioSource audioSource;
        
        public GameObject rayQuads;
        /// <summary>
        /// One-shot aim point: Update turns the beam toward it once, then clears it.
        /// </summary>
        public Transform tar;
        
        private RaySettings raySettings;
        /// <summary>
        /// The value of tar at the time of Fire; it is copied back into tar when terrain is
        /// touched, so the beam re-aims at it.
        /// </summary>
        private Transform prevTar;
        private Transform barrel;
        private bool fire;
        /// <summary>
        /// Number of counted contacts; Hit needs at least one contact and a target.
        /// </summary>
        private int hits;
        private Vector3 closesPoint;
        private Transform target;
        private IAlly ally;
    
        private bool Hit => hits > 0 && target != null;

        public void Setup(RaySettings raySettings, Transform barrel)
        {
            this.raySettings = raySettings;
            this.barrel = barrel;
        
            // Width goes in x and y, and length 1 in z; the z scale is the beam's length.
            transform.localScale = new Vector3(raySettings.width, raySettings.width, 1);
            // The sphere radius is width / length; width 0.5 and length 10 give 0.05.
            sphereCollider.radius = 1 / (raySettings.length / raySettings.width);
        }

        private void Update()
        {
            // Only the position follows the barrel, not its rotation.
            transform.position = barrel.position;
        
            if (Hit)
            {
                if (ally != null) 
                    ally.DealDamage(closesPoint, raySettings.damage * Time.deltaTime, transform.forward);
                // Cuts the beam at the contact point; a contact 4 units away with width 0.5 gives
                // length 4.5.
                transform.localScale = new Vector3(raySettings.width, raySettings.width, Vector3.Distance(transform.position, closesPoint) + raySettings.width);
            }
            else if (fire)
            {
                // Grows the beam at speed to its full length once it is fired and has not hit
                // anything.
                if (transform.localScale.z < raySettings.length) 
                    transform.localScale = new Vector3(raySettings.width, raySettings.width, transform.localScale.z + Time.deltaTime * raySettings.speed);
            }

            if (tar != null)
            {
                transform.LookAt(tar);
                tar = null;
            }
        }

        public void Stop()
        {
            // Clears all contacts, including terrain ones, which OnTriggerExit never removes.
            hits = 0;
            SetActive(false);
            audioSource.Stop();
            // Returns to length 1, ready to grow again on the next Fire.
            transform.localScale = new Vector3(raySettings.width, raySettings.width, 1);
        }
        public void Fire()
        {
            SetActive(true);
            prevTar = tar;
            // Sound plays only when the saved mute setting is zero.
            if (PlayerData.Data.soundMuted == 0)
            {
                audioSource.Play();
            }
        }

        private void SetActive(bool state)
        {
            fire = state;
            rayQuads.SetActive(state);
            capsuleCollider.enabled = state;
            sphereCollider.enabled = state;
        }

        void OnTriggerEnter(Collider collider)
        {
            // Layers are matched by name; any other layer is ignored and leaves the hit count
            // unchanged.
            if (IsLayer(collider, "Player") && RefsCenter.PlayerShip)//Is player
            {
                ally = RefsCenter.PlayerShip;
                target = RefsCenter.PlayerShip.transform;
                PlanetWars.Player.PlayerHpManager.lastEnemy = raySettings.source;
            }
            else if (IsLayer(collider, "Ally"))
            {
                ally = collider.GetComponent<Ally>();
                target = collider.transform;
            }
            else if (IsLayer(collider, "Terrain"))
            {
                target = collider.transform;
                ally = null;
                // Terrain stops the beam without dealing damage, and the beam re-aims at the point
                // stored at Fire.
                tar = prevTar;
            }
            else
                return;
        
            //If they touched one of them, there is a hit.
            if (target != null)
            {
                // The point on the beam's own capsule bounds closest to the other object's
                // position is taken as the contact.
                closesPoint = capsuleCollider.ClosestPointOnBounds(collider.transform.position);
                transform.localScale = new Vector3(raySettings.width, raySettings.width, Vector3.Distance(transform.position, closesPoint) + raySettings.width);
                hits++;
            }
        }

        void OnTriggerStay(Collider collider)
        {
            // if hit the terrain, do not call debuff hit effect on ship script

            if (collider.gameObject.layer == LayerMask.NameToLayer("Terrain"))
            {
                // Clears the ally each frame the beam stays in terrain, so damage stops while
                // terrain is touched.
                ally = null;
                tar = prevTar;
            }

            if (Hit) 
                closesPoint = capsuleCollider.ClosestPointOnBounds(collider.transform.position);
        }
    
        void OnTriggerExit(Collider collider)
        {
            //If they stopped touching one of them, there is a miss
            if (IsLayer(collider, "Player") || IsLayer(collider, "Ally"))
            {
                // Only player and ally contacts are removed from the count; when none are left,
                // the beam jumps to full length.
                hits--;
                ally = null;
                if (!Hit) 
                    transform.localScale = new Vector3(raySettings.width, raySettings.width, raySettings.length);
            }
        }

        bool IsLayer(Collider collider, string layer)
        {
            // NameToLayer returns -1 for an unknown name, which no object's layer matches.
            return collider.gameObject.layer == LayerMask.NameToLayer(layer);
        }
    }
}
