using UnityEngine;

public class Screenshot : MonoBehaviour
{
    public static void Check ()
    {
        if (Input.GetKeyDown(KeyCode.F12))
        {
            // The name has a random number from 0 to 999, so an earlier screenshot can be
            // overwritten.
            ScreenCapture.CaptureScreenshot(string.Format("screenshot{0}.png", Random.Range(0, 1000)));
        }
    }
}
