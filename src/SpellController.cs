/*
 * Casts consumable spells chosen by item type and runs their timed effects. Spell dispatches to
 * heal, armor, enchant or fireball and consumes the item only when the cast succeeds. Armor and
 * enchant set flags with 60-second timers that Update counts down, refreshing cooldown text and
 * undoing visuals on expiry; isArmored is read elsewhere, as in the clothing resistance. Heal and
 * the armor visuals run as coroutines, and the fireball aims at a bot picked by GetNearestBot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpellController : MonoBehaviour {

    private static SpellController _instance;

    [Header("References")]
    public Text enchantCooldown;
    public Text armorCooldown;
    public GameObject fireballPrefab;
    public GameObject healEffect;
    public GameObject armorEffect;
    public Animation armorAnimation;
    public Outline armorOutline;
    public Text enchantedArmorText;

    [Header("References/Sounds")]
    public AudioSource healSpellSound;
    public AudioSource fireballSpellSound;
    public AudioSource armorSpellSound;
    public AudioSource enchantSpellSound;

    [Header("Stats")]
    public float healAmount = 50f;
    public float fireballDamage = 10f;

    public bool isArmored = false;
    public bool isEnchanted = false;
    float armorTimer = 0f;
    float enchantTimer = 0f;

    /// <summary>
    /// Looked up lazily with FindObjectOfType on first use and then cached; it stays null if no
    /// instance is in the scene.
    /// </summary>
    public static SpellController Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<SpellController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Countdown text floors the remaining time, so 59.7 seconds shows 59; on expiry the flag is
    /// cleared before the hot panel and weapon particles are refreshed.
    /// </summary>
    void Update() {
        if (isArmored) {
            armorTimer -= Time.deltaTime;
            armorCooldown.text = Mathf.FloorToInt(armorTimer).ToString();
            if (armorTimer <= 0) {
                isArmored = false;
                armorCooldown.gameObject.SetActive(false);
                enchantedArmorText.color = Color.white;
                InventoryHotPanel.Instance.UpdateItems();
                armorOutline.enabled = false;
                armorAnimation.Stop();
            }
        }
        if (isEnchanted) {
            enchantTimer -= Time.deltaTime;
            enchantCooldown.text = Mathf.FloorToInt(enchantTimer).ToString();
            if (enchantTimer <= 0) {
                isEnchanted = false;
                enchantCooldown.gameObject.SetActive(false);
                InventoryHotPanel.Instance.UpdateItems();
                SpellWeaponParticles.Instance.ChangeWeaponTo(WeaponController.Instance.GetCurrentWeapon());
            }
        }
    }

    /// <summary>
    /// Item types other than the four spells leave triggered false, so nothing is logged or
    /// consumed.
    /// </summary>
    public void Spell(ItemType item) {
        bool triggered = false;
        switch (item) {
            case ItemType.SpellArmor:
                triggered = true;
                Armor();
                break;
            case ItemType.SpellEnchant:
                triggered = true;
                Enchant();
                break;
            // Fireball reports whether a target was found, so a cast with no target keeps the
            // item.
            case ItemType.SpellFireball:
                triggered = Fireball();
                break;
            case ItemType.SpellHeal:
                triggered = true;
                Heal();
                break;

        }
        if (triggered) {
            LANRIDORFlurry.Instance.pSetEventStr("Cast " + item.ToString());
            GameController.Instance.ConsumeItem(item);
        }
    }

    void Heal() {
        StartCoroutine(HealEffect());
    }
    /// <summary>
    /// The player is invulnerable during the first second, then the heal is applied, and the effect
    /// object stays visible for one more second.
    /// </summary>
    IEnumerator HealEffect() {
        GameController.Instance.playerData.isInvulnerability = true;
        healEffect.SetActive(true);
        yield return new WaitForSeconds(1f);
        GameController.Instance.playerData.isInvulnerability = false;
        GameController.Instance.playerData.ChangeHealth(healAmount, false, false, "heal");
        healSpellSound.Play();
        yield return new WaitForSeconds(1f);
        healEffect.SetActive(false);
        GameController.Instance.playerData.isInvulnerability = false;
    }

    /// <summary>
    /// Casting again while active restarts the timer at 60 rather than adding to it.
    /// </summary>
    void Armor() {
        isArmored = true;
        armorTimer = 60f;
        armorCooldown.gameObject.SetActive(true);
        enchantedArmorText.color = Color.gray;
        StartCoroutine(ArmorEffect());
    }
    IEnumerator ArmorEffect() {
        armorEffect.SetActive(true);
        yield return new WaitForSeconds(1f);
        armorSpellSound.Play();
        armorOutline.enabled = true;
        armorAnimation.Play();
        yield return new WaitForSeconds(1f);
        armorEffect.SetActive(false);
    }

    void Enchant() {
        isEnchanted = true;
        enchantTimer = 60f;
        enchantCooldown.gameObject.SetActive(true);
        enchantSpellSound.Play();
        SpellWeaponParticles.Instance.ChangeWeaponTo(WeaponController.Instance.GetCurrentWeapon());
    }

    bool Fireball() {
        Transform target = GetNearestBot();
        if (target) {
            GameObject fireball = Instantiate(fireballPrefab, GameController.Instance.pltr.position, Quaternion.identity);
            fireball.GetComponent<Fireball>().damage = fireballDamage;
            fireball.GetComponent<Fireball>().target = target;
            fireballSpellSound.Play();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks the closest bot with health above zero that is within a squared distance of 1000
    /// (about 31.6 units) and within 40 degrees of the player's facing; returns null if none
    /// qualify.
    /// </summary>
    Transform GetNearestBot() {
        Transform plr = GameController.Instance.pltr;
        Transform nearestBot = null;

        if (BotSpawnPoint.allBots.Count > 0) {
            float minimalSqrDistance = 1000f;

            foreach (GameObject bot in BotSpawnPoint.allBots) {
                if (bot.GetComponent<BotController>().HealthCurrent > 0) {
                    Vector3 direction = plr.position - bot.transform.position;
                    float currentSqrDistance = direction.sqrMagnitude;
                    if (currentSqrDistance < minimalSqrDistance) {
                        // direction points from bot to player, so a bot straight ahead gives a
                        // difference near 180: with player yaw 0 and the bot at +z, the look yaw
                        // is 180 and (0 - 180 + 720) % 360 = 180; adding 720 keeps the value
                        // non-negative.
                        float deltaAngle = (plr.rotation.eulerAngles.y - Quaternion.LookRotation(direction, Vector3.up).eulerAngles.y + 720f) % 360;
                        if (180f - 40f < deltaAngle && deltaAngle < 180f + 40f) {
                            minimalSqrDistance = currentSqrDistance;
                            nearestBot = bot.transform;
                        }
                    }
                }
            }
        }
        if (nearestBot != null) {
            // Draws a line to the chosen target for one second, visible in the editor.
            Debug.DrawLine(plr.position, nearestBot.transform.position, Color.red, 1f);
        }

        return nearestBot;
    }

}
