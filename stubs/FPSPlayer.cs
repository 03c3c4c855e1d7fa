// Stand-in for the first-person player asset: the player's hit points and slow-motion flag, the collider that
// passes damage on to them, and the level fade.
using System;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public bool Time_Slow;
    public float hitPoints = 100f;
}

/// <summary>Sits on the player beside FPSPlayer.</summary>
public class LeanColliderDamage : MonoBehaviour
{
    public void ApplyDamage(float damage)
    {
        var player = GetComponent<FPSPlayer>();
        player.hitPoints = Math.Max(0f, player.hitPoints - damage);
    }
}

public class LevelLoadFade : MonoBehaviour { }
