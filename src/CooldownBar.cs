using UnityEngine;

public class CooldownBar : MonoBehaviour
{
    public PlayerMovementUtility playerMovement;
    public Transform player;
    public Vector3 offset;

    private Transform fillEffectTransform; // Reference to the fill effect's transform

    void Start()
    {
        // Get the reference to the fill effect's transform
        fillEffectTransform = transform.Find("FillEffect");

        if (playerMovement == null)
        {
            Debug.LogError("PlayerMovementUtility is not assigned.");
        }

        if (player == null)
        {
            Debug.LogError("Player Transform is not assigned.");
        }

        if (fillEffectTransform == null)
        {
            Debug.LogError("FillEffect Transform is not found.");
        }
    }

    void Update()
    {
        if (playerMovement != null && player != null)
        {
            // Update the position of the cooldown bar
            transform.position = player.position + offset;

            // Calculate the fill amount
            float fillAmount = Mathf.Clamp01(playerMovement.pubattackremaining / playerMovement.attackCooldown);

            // Update the local scale of the fill effect to display the fill amount
            fillEffectTransform.localScale = new Vector3(fillEffectTransform.localScale.x, fillAmount, fillEffectTransform.localScale.z);
        }
    }
}
