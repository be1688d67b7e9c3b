/*
 * Keeps one weapon from weapondList active and forwards the reload input to it; the starting
 * weapon is set 1-based and equipped in Awake.
 */
using UnityEngine;

public class WeapondControllerPlayer : MonoBehaviour
{
    [SerializeField]
    [Header("Pré-build")]
    [Tooltip("Item de inicio, conta apartir de 1 até 5")]
    [Range(1f, 5f)]
    private int startedWeapond = 1;

    [Header("Pré-build")]
    [Tooltip("As confiurações da arma devem estar dentro do objeto anexado.")]
    public WeaponBase[] weapondList;

    [Header("Pré-build")]
    [Tooltip("Ponto de onde o disparo é instanciado, recomenda-se que este esteja no meio da tela e use a camera do jogador.")]
    public Transform Cam_Player;

    private int currentWeapon;

    public static WeapondControllerPlayer instancia;

    private void Awake()
    {
        instancia = this;
        // Converts the 1-based setting to an array index; e.g. 3 equips weapondList[2].
        EquipWeapon(startedWeapond - 1);
    }

    private void Update()
    {
        if (PlayerInput.player.isReloadPressed())
        {
            weapondList[currentWeapon].SetReload();
        }
    }

    public void EquipWeapon(int index)
    {
        // Deactivating before activating means equipping the current index leaves it active; in
        // Awake currentWeapon is 0, so weapon 0 is switched off before the start weapon is
        // switched on.
        weapondList[currentWeapon].gameObject.SetActive(value: false);
        currentWeapon = index;
        weapondList[currentWeapon].gameObject.SetActive(value: true);
    }
}
