/*
 * A mine that blinks its Center child red and black. When a mob-tagged collider enters its
 * trigger, it damages mobs through Destruct.MobImpact and destroys itself.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
    public float BlinkingFrequency = 0.5f;
    public float Radius = 20;
    public int Damage = 500;

    private Material blinkMaterial;
    private BaseCharacter player;

    void Awake()
    {
        // Needs an object tagged "Player" with BaseCharacter when Awake runs, before any trigger.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<BaseCharacter>();
        Transform blinker = transform.Find("Center");
        blinkMaterial = new Material(Shader.Find("Diffuse"));
        blinker.renderer.material = blinkMaterial;
        if (blinkMaterial)
            StartCoroutine(Blink());
    }

    void OnDestroy()
    {
        // The material was created in Awake for this mine, so it is destroyed here explicitly.
        Destroy(blinkMaterial);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Mob")
        {
            // The radius grows by a tenth of the player's ExplosiveRange stat, and the damage
            // reduces to Level * Damage * 2; e.g. level 3 and Damage 500 give 3000.
            Destruct.MobImpact(other.transform.position, Radius + player.GetPlayerStat("ExplosiveRange").BaseValue * 0.1f, Mathf.CeilToInt(Mathf.Pow(player.Level, 2) * Damage * 10 / player.Level * 0.2f));
            Destroy(gameObject);
        }
    }


    private System.Collections.IEnumerator Blink()
    {
        while (gameObject)
        {
            blinkMaterial.color = Color.red;
            yield return new WaitForSeconds(BlinkingFrequency);
            blinkMaterial.color = Color.black;
            yield return new WaitForSeconds(BlinkingFrequency);
        }
        yield return null;
    }
}
