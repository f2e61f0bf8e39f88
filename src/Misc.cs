/*
 * A pickup that forces its box collider into a trigger, spins 60 degrees per second about Y and
 * destroys itself after 10 seconds. Start caches the HUD element its type needs: the ammo label
 * for ammo packs, or the bonus icon and label for bonus items. On contact with a collider named
 * Player, it applies the effect chosen by itemType and then destroys itself. Bonus serves as the
 * amount, the radius or the bonus number, depending on the type.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Misc : Item
{
    public ItemType itemType;
    public int Bonus;

    private GUIText AmmoText;
    private Transform myTransform;
    private GUITexture bonusPic;
    private GUIText bonusText;

    void Start()
    {
        if (!collider.isTrigger)
        {
            collider.isTrigger = true;
        }

        myTransform = transform;
        Destroy(gameObject, 10);

        if (itemType == ItemType.AmmoPack)
        {
            // Other item types cache no HUD element; each use method that touches these fields is
            // reached only for its own type.
            AmmoText = GameObject.FindGameObjectWithTag("SwitchWeapon").transform.Find("AmmoText").gameObject.GetComponent<GUIText>();
        }
        else if (itemType == ItemType.Bonus)
        {
            GameObject bonusObj = GameObject.FindGameObjectWithTag("BonusButton");
            bonusPic = bonusObj.GetComponent<GUITexture>();
            bonusText = bonusObj.transform.Find("Text").GetComponent<GUIText>();
        }
    }

    void Update()
    {
        myTransform.Rotate(0, 60 * Time.deltaTime, 0);
    }

    void OnTriggerEnter(Collider player)
    {
        // Matches on the collider's object name, not its tag.
        if (player.name == "Player")
        {
            switch (itemType)
            {
                case ItemType.HealingPack:
                    useHealingPack(player, Bonus);
                    break;
                case ItemType.AmmoPack:
                    useAmmoPack(player, Bonus);
                    break;
                case ItemType.MissionObjective:
                    // Mission objectives have no effect here beyond the pickup being destroyed.
                    break;
                case ItemType.TNT:
                    ApplyTNT(player.transform.position, Bonus);
                    break;
                case ItemType.Wrench:
                    HealGen(Bonus);
                    break;
                case ItemType.Bonus:
                    useBonus(Bonus);
                    break;
            }
            Destroy(gameObject);
        }
    }    

    private void useHealingPack(Collider Player, int Value)
    {
        Health playerHealth = Player.gameObject.GetComponent<Health>();
        if (playerHealth)
        {
            playerHealth.AdjustCurrentHealth(Value);
        }

        return;
    }

    private void useAmmoPack(Collider Player, int Value)
    {
        GameObject weaponObj = GameObject.FindGameObjectWithTag("Weapon");
        if (weaponObj == null) return;

        Weapon weapon = weaponObj.GetComponent<Weapon>();
        if (weapon == null) return;

        // Below the maximum, Bonus times capacityMultipler is added and capped by the
        // CurCapacityCount setter; e.g. 40 of 50 plus 20 gives 50. Once the count is at the
        // maximum, CurAmmo is refilled to Capacity instead.
        if (weapon.CurCapacityCount < weapon.MaxCapacityCount)
        {
            weapon.CurCapacityCount += Value * weapon.capacityMultipler;
        }
        else
        {
            weapon.CurAmmo = weapon.Capacity;
        }

        AmmoText.text = weapon.CurCapacityCount + "/" + weapon.CurAmmo;
    }

    private void useMissionObjective()
    {

    }

    private void ApplyTNT(Vector3 center, int radius)
    {
        // Bonus is used as the blast radius, and damage is fixed at 1000 against mobs only.
        Destruct.MobImpact(center, radius, 1000);
        Destroy(gameObject);
    }

    private void HealGen(int Value)
    {
        GameObject gen = GameObject.FindGameObjectWithTag("Generator");
        if(gen)
        {
            Health hp = gen.GetComponent<Health>();
            hp.AdjustCurrentHealth(Value);
        }
    }

    private void useBonus(int number)
    {
        // Only one bonus kind is held at a time. Picking up the same kind increments the count,
        // while a different kind replaces the icon and restarts the count at 1. Numbers other than
        // 1 and 2 change nothing.
        switch(number)
        {
            case 1:
                if (ControlsData.CurBonus == 1)
                {
                    ControlsData.BonusCount++;
                    bonusText.text = "X" + ControlsData.BonusCount;
                }
                else
                {
                    ControlsData.CurBonus = (byte)number;
                    ControlsData.BonusCount = 1;
                    bonusPic.texture = Resources.Load("Images/TurretSlot") as Texture;
                    bonusText.text = "X1";
                    bonusPic.enabled = true;
                    bonusText.enabled = true;
                }
                break;

            case 2:
                if (ControlsData.CurBonus == 2)
                {
                    ControlsData.BonusCount++;
                    bonusText.text = "X" + ControlsData.BonusCount;
                }
                else
                {
                    ControlsData.CurBonus = (byte)number;
                    ControlsData.BonusCount = 1;
                    bonusPic.texture = Resources.Load("Images/MineSlot") as Texture;
                    bonusText.text = "X1";
                    bonusPic.enabled = true;
                    bonusText.enabled = true;
                }
                break;
        }
    }
}
