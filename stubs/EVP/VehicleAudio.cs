// Stand-in for the car physics asset (EVP): the engine sound, turned on by enabling it.
using UnityEngine;

namespace EVP
{
    public class VehicleAudio : MonoBehaviour { }
}
