/*
 * A component holding one flag, showCrashPanel, which continuing after an ad clears.
 */
using UnityEngine;

public class CarGameplay : MonoBehaviour
{
    public bool showCrashPanel;
}
