// Stand-in for Standard Assets' cross-platform input: no device, only the buttons that the caller
// holds down and lets go of.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly HashSet<string> held = new HashSet<string>();

        // True while the button is held.
        public static bool GetButton(string name) => held.Contains(name);

        public static void SetButtonDown(string name) => held.Add(name);

        public static void SetButtonUp(string name) => held.Remove(name);
    }
}
