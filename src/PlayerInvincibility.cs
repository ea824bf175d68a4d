/*
 * Keeps a timed invincibility window: ActivateInvincibility starts or restarts it for
 * invincibilityDuration seconds, IsInvincible checks the flag against the end time, and Update
 * clears the flag once it expires.
 */
using UnityEngine;

public class PlayerInvincibility : MonoBehaviour
{
    public bool isInvincible = false;
    public float invincibilityDuration = 2f;

    private float invincibilityEndTime;

    public bool IsInvincible()
    {
        return isInvincible && Time.time < invincibilityEndTime;
    }

    public void ActivateInvincibility()
    {
        isInvincible = true;
        invincibilityEndTime = Time.time + invincibilityDuration;
    }

    void Update()
    {
        if (isInvincible && Time.time >= invincibilityEndTime)
        {
            isInvincible = false;
        }
    }
}
