/*
 * Captures the whole screen as PNG bytes into the shared static ScreenshotData when run as a
 * coroutine; a capture made while earlier bytes are still held logs a warning and replaces them.
 */
namespace SRDebugger.Internal
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class BugReportScreenshotUtil
    {
        public static byte[] ScreenshotData = null;

        public static IEnumerator ScreenshotCaptureCo()
        {
            if (ScreenshotData != null)
            {
                Debug.LogWarning("[SRDebugger] Warning, overriding existing screenshot data.");
            }

            // Reading pixels before the frame ends could catch an unfinished frame.
            yield return new WaitForEndOfFrame();

            var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();
            
            ScreenshotData = tex.EncodeToPNG();

            GameObject.Destroy(tex);

            yield break;
        }
    }
}
