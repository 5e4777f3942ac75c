/*
 * Holds the level's target number, which SetLevelTarget sets.
 */
using UnityEngine;

public class PlayerFlow : MonoBehaviour
{
    public int levelTarget;

    public void SetLevelTarget(int target)
    {
        levelTarget = target;
    }
}
