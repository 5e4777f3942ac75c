// Stand-in for the ControlFreak2 input asset: keys only, read from the engine's input.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }
    }
}
