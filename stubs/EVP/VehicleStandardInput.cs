// Stand-in for the car physics asset (EVP): the input, only its steering mode.
using UnityEngine;

namespace EVP
{
    public class VehicleStandardInput : MonoBehaviour
    {
        public int steeringMode;
    }
}
