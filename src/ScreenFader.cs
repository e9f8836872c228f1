/*
 * Plays an intro fade. The image and camera background move toward opaque white until
 * showLogoDelay seconds after Awake, then back toward transparent and black. Once the image alpha
 * reaches 0.01 or below, scene 1 is loaded through LoadingManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {

    private Image image;
    Color32 colorTransparent = new Color32(255, 255, 255, 0);
    Color32 colorOpaque = new Color32(255, 255, 255, 255);
    public Camera cam;
    public float fadeSpeed = 1.5f;
    public float showLogoDelay = 5f;
    private bool up = true;


    void Awake()
    {
        image = GetComponent<Image>();
        image.color = colorTransparent;
        cam.backgroundColor = Color.black;
        Invoke("ShowLogo", showLogoDelay);
    }

    void ShowLogo()
    {
        up = false;
    }


    void Update()
    {
        if (up)
        {
            // Lerp's t is fadeSpeed times total game time, which Lerp clamps to 1, so each frame's
            // blend grows stronger until it snaps fully to the target.
            image.color = Color32.Lerp(image.color, colorOpaque, fadeSpeed * Time.time);
            cam.backgroundColor = Color.Lerp(cam.backgroundColor, Color.white, fadeSpeed * Time.time);
        }
        else
        {
            image.color = Color32.Lerp(image.color, colorTransparent, fadeSpeed * Time.time);
            cam.backgroundColor = Color.Lerp(cam.backgroundColor, Color.black, fadeSpeed * Time.time);
            if (image.color.a <= 0.01f)
                LoadingManager.LoadScene(1);
        }
    }
	
}
