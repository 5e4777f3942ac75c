// Stand-in for the cycle asset's on-screen controls: it only says that they were reset.
using UnityEngine;

public class mobileControls : MonoBehaviour
{
    public void restartPostion() { Debug.Log("mobileControls: controls reset for the restart"); }
}
