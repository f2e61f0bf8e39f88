/*
 * Shows an unlock badge with a weapon picture on top, centred and growing from scale 0.2 in 0.1
 * steps about every 0.01 seconds. Above scale 2 it plays the Cash sound and destroys itself 1.5
 * seconds later. SetName must be called first: it loads the resources and starts the growth, and
 * OnGUI draws nothing until then.
 */
using UnityEngine;
using System.Collections;

public class UnlockWeaponAnim : MonoBehaviour
{
    private const float ScaleStep = 0.1f;
    private const float TimeStep = 0.01f;
    private float scale = 0.2f;
    private AudioClip mySound;
    private Texture2D[] tex;
    private bool initialized;

    void OnGUI()
    {
        if (!initialized)
            return;

        GUI.depth = 0;

        // Height is a quarter of the screen height times scale, and width is 1.3 times that; e.g.
        // an 800-pixel screen at scale 1 gives 260 by 200.
        Vector2 size = new Vector2((Screen.height / 4) * 1.3f * scale, (Screen.height / 4) * scale);
        for (byte i = 0; i < 2; i++)
        {
            // Both textures share one rectangle, and the weapon picture is drawn last, over the
            // badge.
            GUI.DrawTexture(new Rect(Screen.width / 2 - size.x / 2, Screen.height / 2 - size.y / 2, size.x, size.y), tex[i]);
        }
    }

    IEnumerator Counter()
    {
        while (scale != 2)
        {
            yield return new WaitForSeconds(TimeStep);
            if (scale < 2)
            {
                scale += ScaleStep;
            }
            else
            {
                audio.PlayOneShot(mySound);
                Destroy(gameObject, 1.5f);
                break;
            }
        }

        yield return null;
    }

    public void SetName(string name)
    {
        gameObject.AddComponent<AudioSource>();
        mySound = Resources.Load("Sounds/Cash") as AudioClip;
        tex = new Texture2D[2];
        tex[0] = Resources.Load("Textures/Weapon/Unlock") as Texture2D;
        tex[1] = Resources.Load(name) as Texture2D;
        StartCoroutine(Counter());
        initialized = true;
    }
}
