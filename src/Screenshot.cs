using UnityEngine;

public class Screenshot : MonoBehaviour
{
    public static void Check ()
    {
        if (Input.GetKeyDown(KeyCode.F12))
        {
            // The clock's ticks name each screenshot apart from the earlier ones.
            ScreenCapture.CaptureScreenshot(string.Format("screenshot{0}.png", System.DateTime.Now.Ticks));
        }
    }
}
