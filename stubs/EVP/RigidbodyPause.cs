// Stand-in for the car physics asset (EVP): pausing the vehicle's rigidbody, only its flag.
using UnityEngine;

namespace EVP
{
    public class RigidbodyPause : MonoBehaviour
    {
        public bool pause;
    }
}
