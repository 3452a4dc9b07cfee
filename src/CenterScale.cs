/*
 * Each frame, eases this object's uniform scale toward its starting size plus a share of the
 * player's speed ratio.
 */
using UnityEngine;

public class CenterScale : MonoBehaviour
{
    PlanetWars.Player.PlayerControler m_pc;
    private PlanetWars.Player.PlayerControler pc
    {
        get
        {
            // While no controller exists, the scene is searched again on every access.
            if (!m_pc)
            {
                m_pc = FindObjectOfType<PlanetWars.Player.PlayerControler>();
            }
            return m_pc;
        }
    }
    
    private float startScale;

    // Use this for initialization
    void Start()
    {
        startScale = transform.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (!pc) return;

        // A player at full ShipSpeed adds 1/6, about 0.167, to the starting scale.
        var scale = pc.currentSpeed / pc.ShipSpeed / 6;
        // A lerp factor of 2 * deltaTime approaches the target gradually, not in one frame.
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(startScale + scale, startScale + scale, startScale + scale), 2 * Time.deltaTime);
    }
}
