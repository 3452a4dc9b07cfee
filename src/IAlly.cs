using UnityEngine;

/// <summary>
/// Something enemies can hit: the player ship and allied units.
/// </summary>
public interface IAlly
{
    void DealDamage(Vector3 hitPoint, float damage, Vector3 hitDir);
}
