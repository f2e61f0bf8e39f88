/*
 * Static helpers for area damage. Explode spawns an explosion effect, pushes each rigidbody in the
 * sphere and damages each Health found on a hit's root. It also updates shot statistics when the
 * player caused the blast. MobImpact spawns a heat-wave effect sized by radius and damages only
 * mob-tagged roots found on layer 8. The LevelStatistic component is cached in a static field on
 * first successful lookup.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public static class Destruct
{
    private static LevelStatistic lvlStatClass;

    /// <summary>
    /// Explode the specified coords, radius, damage and player.
    /// </summary>
    /// <param name='coords'>
    /// Coordinates of epicenter.
    /// </param>
    /// <param name='radius'>
    /// Area of effect.
    /// </param>
    /// <param name='minDamage'>
    /// Minimum damage value.
    /// </param>
    /// <param name='maxDamage'>
    /// Maximum damage value.
    /// </param>
    /// <param name='player'>
    /// If <c>true</c> player was source of explotion.
    /// </param>
    public static void Explode(Vector3 coords, float radius, int minDamage, int maxDamage, bool player)
    {
        // The search runs only while the cache is unset; if no __LevelStatistic object exists,
        // statistics are skipped and the search repeats on the next call.
        if(!lvlStatClass)
        {
            GameObject lvlStatObj = GameObject.Find("__LevelStatistic");
            if (lvlStatObj)
                lvlStatClass = lvlStatObj.GetComponent<LevelStatistic>();
        }

        if (player && lvlStatClass)
            lvlStatClass.GetLevelStat("ShotsPerformed").BaseValue++;

        bool shotHit = false;
        Transform lastHitTransform = null;

        Object.Instantiate(Resources.Load("Effects/Explosion"), coords, Quaternion.identity);

        Collider[] cols = Physics.OverlapSphere(coords, radius);
        for (int i = 0; i < cols.Length; i++)
        {
            // Skips a collider whose root matches the previous collider's root, so a
            // multi-collider object listed consecutively is pushed and damaged once.
            if (lastHitTransform == cols[i].transform.root)
                continue;

            lastHitTransform = cols[i].transform.root;

            Rigidbody rb = cols[i].rigidbody;

            if(rb != null)
            {
                Vector3 objVect = rb.position - coords;
                // Each axis gets radius minus the offset on that axis, signed away from the
                // centre, so nearer bodies are pushed harder; e.g. radius 5 with x offset 2 gives
                // 3, and x offset -2 gives -3.
                Vector3 force = new Vector3(objVect.x > 0 ? radius - objVect.x : -(radius + objVect.x), 
                                            objVect.y > 0 ? radius - objVect.y : -(radius + objVect.y), 
                                            objVect.z > 0 ? radius - objVect.z : -(radius + objVect.z));
                rb.AddForce(force * 10, ForceMode.Impulse);
            }

            Health obj = cols[i].transform.root.GetComponent<Health>();
            if (obj != null)
            {
                shotHit = true;
                // The int overload of Random.Range excludes the maximum, so damage runs from
                // minDamage to maxDamage - 1.
                int damage = Random.Range(minDamage, maxDamage);
                obj.ApplyDamage(damage, player);
            }
        }

        if (player && shotHit && lvlStatClass)
            lvlStatClass.GetLevelStat("ShotsAccurate").BaseValue++;
    }

    public static void MobImpact(Vector3 center, float radius, int damage)
    {
        GameObject explode = Resources.Load("Effects/HeatWave") as GameObject;
        ParticleEmitter pe = explode.GetComponent<ParticleEmitter>();
        pe.minEnergy = 0.1f * radius;
        pe.maxEnergy = 0.1f * radius;
        Object.Instantiate(pe, center, Quaternion.identity);

        Collider[] cols = Physics.OverlapSphere(center, radius, 1 << 8);//Mobs only
        foreach (Collider col in cols)
        {
            Transform obj = col.transform.root;
            if (obj.tag == "Mob")
            {
                Health obstacle = obj.GetComponent<Health>();
                if (obstacle)
                {
                    obstacle.ApplyDamage(damage, true);
                }
            }
        }
    }
}
