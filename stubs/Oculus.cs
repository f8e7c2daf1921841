// Stand-in for the Oculus SDK and the Touch controllers: the host presses buttons and makes a
// hand grab or let go; there is no headset.
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    public enum Button { One, Two, PrimaryIndexTrigger, SecondaryIndexTrigger }
    public enum Controller { Active, LTouch, RTouch, Remote }

    static HashSet<Button> pressed = new HashSet<Button>(), down = new HashSet<Button>();

    // Host: the button is down in the next frame.
    public static void Press(Button button) => pressed.Add(button);

    internal static void NextFrame()
    {
        down = pressed;
        pressed = new HashSet<Button>();
    }

    public static bool GetDown(Button button, Controller controller) => down.Contains(button);
}

public class OVRGrabbable : MonoBehaviour
{
    public OVRGrabber grabbedBy { get; internal set; }
}

public class OVRGrabber : MonoBehaviour
{
    public OVRInput.Controller controls;
    OVRGrabbable held;

    // Host: this hand takes hold of the object, or lets it go.
    public void Grab(OVRGrabbable grabbable)
    {
        Release();
        held = grabbable;
        held.grabbedBy = this;
    }

    public void Release()
    {
        if (held) held.grabbedBy = null;
        held = null;
    }
}
