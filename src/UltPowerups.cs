/*
 * Carries one public integer type value, defaulting to zero.
 */
using UnityEngine;

public class UltPowerups : MonoBehaviour
{
    public int UltPowerupsType = 0;
}
