/*
 * Captures the screen, either a rectangle between two world markers or the whole screen, and
 * shares it with two localized texts. Each capture waits for the end of the frame before
 * ReadPixels, so the rendered image is complete. The previous texture is destroyed before a new
 * one is assigned, so one texture is kept at a time.
 */
using System.Collections;
using UnityEngine;

public class CameraButton : MonoBehaviour
{
    public bool m_IsFullScreen;
    public Transform posScreen1;
    public Transform posScreen2;
    private Texture2D tex;

    public void OnCaptureScreen()
    {
        if (!m_IsFullScreen)
            StartCoroutine(CaptureScreen());
        else
            StartCoroutine(CaptureFullScreen());
    }

    public IEnumerator CaptureScreen()
    {
        yield return new WaitForEndOfFrame();

        Vector3 pos1 = Camera.main.WorldToScreenPoint(posScreen1.position);
        Vector3 pos2 = Camera.main.WorldToScreenPoint(posScreen2.position);
        // The size comes from the markers' screen positions: pos1 (100,200) and pos2 (500,600)
        // read a 400x400 block starting at (100,200).
        int w = (int)(pos2.x - pos1.x);
        int h = (int)(pos2.y - pos1.y);

        Destroy(tex);
        tex = new Texture2D(w, h, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(pos1.x, pos1.y, w, h), 0, 0);
        tex.Apply();


        // Sharing starts one frame after the texture is applied.
        yield return new WaitForEndOfFrame();

        UM_ShareUtility.ShareMedia(WordManager.GetText(WordManager.GetWordById(20001)), WordManager.GetText(WordManager.GetWordById(9001)), tex);
    }

    public IEnumerator CaptureFullScreen()
    {
        yield return new WaitForEndOfFrame();

        Destroy(tex);
        tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        yield return new WaitForEndOfFrame();

        UM_ShareUtility.ShareMedia(WordManager.GetText(WordManager.GetWordById(20001)), WordManager.GetText(WordManager.GetWordById(9001)), tex);
    }

}
