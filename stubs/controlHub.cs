// Stand-in for the cycle asset's control hub: only the flag the level's scripts clear.
using UnityEngine;

public class controlHub : MonoBehaviour
{
    public bool levelFailed;
}
