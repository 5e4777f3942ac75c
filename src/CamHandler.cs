/*
 * Points the assigned camera at the player object given by the GameAssets on the same object.
 */
using UnityEngine;

public class CamHandler : MonoBehaviour
{
    public Transform gameCamera;

    public void AssignCamTarget()
    {
        gameCamera.LookAt(GetComponent<GameAssets>().getPlayer().transform);
    }
}
