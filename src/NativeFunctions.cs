/*
 * Captures the screen into a texture, and shares an image through an Android intent aimed at a
 * fixed target package.
 */
using UnityEngine;

public class NativeFunctions
{
    public static Texture2D getScreenshot()
    {
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
        // Copies from the currently active render target into the texture.
        screenshot.ReadPixels(new Rect(0.0f, 0.0f, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();
        return screenshot;
    }

    public NativeFunctions()
    {
    }

    public static void shareImageToFacebook(string caption, string message, Texture2D texture) // facebook share
    {
        AndroidSocialGate.StartShareIntent(caption, message, texture, "facebook.katana");
    }

}
