/*
 * Concrete form of the abstract PlayerAttackUtility, adding nothing of its own.
 */
using UnityEngine;

public class PlayerAttack : PlayerAttackUtility
{
    
}
