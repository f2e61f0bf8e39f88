/*
 * Plays a victory sound and shows a banner that grows while it slides from the top centre of the
 * screen to the middle. Start loads the sound and the texture and starts Animate. Animate moves
 * scale and coords step by step while OnGUI draws the texture from those values. After a
 * three-second pause it shows the after-game menu with a victory title and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class WinGameAnim : MonoBehaviour
{
    private Texture tex;
    private Vector2 coords;

    private float scale = 0.1f;
    private float wayStage = 0.1f;

    private LevelStatistic lvlStat;
    private AudioClip clip;

    void Start()
    {
        clip = Resources.Load("Sounds/Victory") as AudioClip;
        coords = new Vector2(Screen.width/2, 0);
        tex = Resources.Load("Images/WinGame") as Texture;

        StartCoroutine(Animate());
    }

    void OnGUI()
    {
        // The banner is 1.8 times as wide as it is tall, and its full height is two thirds of the
        // screen; with a 900-pixel screen at scale 1 it is 1080 by 600.
        float textureWidth = (Screen.height/1.5f) * 1.8f * scale;
        float textureHeigth = (Screen.height / 1.5f) * scale;

        // The rectangle is centred on coords.
        if(tex)
            GUI.DrawTexture(new Rect(coords.x - textureWidth / 2, coords.y - textureHeigth / 2,
                textureWidth, textureHeigth), tex);
    }

    IEnumerator Animate()
    {
        // Needs an AudioSource on this object.
        audio.PlayOneShot(clip);

        // Runs a step every 0.02 s: wayStage goes from 0.1 to 1 in about 36 steps, and scale
        // reaches 1 in about 18.
        while(wayStage < 1)
        {
            yield return new WaitForSeconds(0.02f);

            if(scale < 1)
                scale += 0.05f;

            if (wayStage < 1)
            {
                wayStage += 0.025f;
            }
            else
            {
                break;
            }

            // Each step lerps from the current position rather than the start, with a growing
            // factor, so the banner closes in quickly on the centre.
            coords = Vector2.Lerp(coords, new Vector2(Screen.width/2, Screen.height/2), wayStage);
        }

        yield return new WaitForSeconds(3);

        // The main camera must carry a MenuAfterGame component.
        MenuAfterGame menu =  Camera.main.GetComponent<MenuAfterGame>();
        menu.Title = "VICTORY!";
        menu.enabled = true;
        Destroy(gameObject);
    }
}
