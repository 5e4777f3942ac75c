// Stand-in for the bike physics asset: no physics; the host gives the values it would compute.
using UnityEngine;

public class BikeControl : MonoBehaviour
{
    [System.Serializable]
    public class BikeSetting
    {
        public bool automaticGear;
    }

    public BikeSetting bikeSetting = new BikeSetting();
    public int steeringMode, currentGear;
    public bool NeutralGear;
    public float speed, motorRPM, powerShift;
}
