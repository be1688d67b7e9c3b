/*
 * Central singleton for hit effects and their sounds. It reuses objects in several ways: a
 * per-prefab list that returns any inactive instance, a 32-slot ring of ricochet particle systems,
 * per-element rings built in Awake from elementalRooster, and a 64-slot ring that destroys old
 * kripto blood. Static helpers all go through instance, so they need Awake to have run first.
 * Contact and break sounds are looked up by element type in the same rooster.
 */
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public enum ElementType
    {
        Wood,
        Steel,
        Steel2,
        Plastic,
        Circuit,
        Paper,
        Glass,
        Bullet,
        Blood,
        Leaves,
        Cloth,
        Glass2,
        Ice,
        IceBlood,
        Chain,
        Cardboard,
        YellowSteel,
        Fire1,
        Fire2
    }

    public static PoolManager instance;

    public Transform[] bloodPrefabs;

    public GameObject[] bloodKriptoPrefabs;

    public GameObject[] bloodKriptoPrefabsPurple;

    public GameObject personalTeleportEffect;

    public GameObject ricochetEffect;

    public GameObject bloodInvisibleDropsRed;

    public GameObject bloodInvisibleDropsPurple;

    private AudioSource audioSource;

    /// <summary>
    /// Maps each prefab to the instances GetInstance has created from it.
    /// </summary>
    private Dictionary<Transform, List<GameObject>> _dic = new Dictionary<Transform, List<GameObject>>();

    internal Dictionary<ElementType, DumbPoolFuck> poolDic;

    public ElementalRoosterData[] elementalRooster;

    /// <summary>
    /// Slots are filled lazily the first time the ring reaches them.
    /// </summary>
    private ParticleSystem[] ricochetEffects = new ParticleSystem[32];

    private int lastRicochetUsed;

    public AudioClip[] sfxFleshHit;

    private int effectIdx;

    private const int numKriptoBlods = 64;

    private GameObject[] kriptobloods = new GameObject[numKriptoBlods];

    private int lastCriptoBlood;

    /// <summary>
    /// Picks the purple or red drop prefab by BloodSwitcher.CensorOn() and returns a reused or new
    /// instance.
    /// </summary>
    public Transform GetInvisibleBloodDrops()
    {
        if (BloodSwitcher.CensorOn())
        {
            return GetInstance(bloodInvisibleDropsPurple.transform);
        }

        return GetInstance(bloodInvisibleDropsRed.transform);
    }

    public Transform GetInstance(Transform prefabKey)
    {
        if (!_dic.ContainsKey(prefabKey))
        {
            _dic.Add(prefabKey, new List<GameObject>());
        }

        List<GameObject> list = _dic[prefabKey];
        // Destroyed entries are removed in place, stepping i back so the next entry isn't skipped;
        // an inactive instance is returned without being activated, so the caller must activate
        // it.
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i])
            {
                list.RemoveAt(i);
                i--;
            }
            else if (!list[i].activeInHierarchy)
            {
                return list[i].transform;
            }
        }

        // New instances appear at this manager's position and are kept in the list for later
        // reuse.
        Transform transform = Object.Instantiate(prefabKey, base.transform.position, Quaternion.identity);
        list.Add(transform.gameObject);
        return transform;
    }

    private void Awake()
    {
        // A second PoolManager disables its own object and builds no pools, leaving the first as
        // instance.
        if (!instance)
        {
            instance = this;
            audioSource = GetComponent<AudioSource>();
        }
        else
        {
            base.gameObject.SetActive(value: false);
            return;
        }

        poolDic = new Dictionary<ElementType, DumbPoolFuck>();
        // Dictionary.Add throws on a repeated key, so each element type may appear only once in
        // elementalRooster.
        for (int i = 0; i < elementalRooster.Length; i++)
        {
            poolDic.Add(elementalRooster[i].elementType, new DumbPoolFuck(elementalRooster[i].elementRefs, elementalRooster[i].smallElementRefs));
        }
    }

    public static void ShowRicochetEffect(Vector3 pos, Vector3 dir, float scaleMod = 1f)
    {
        // The index is advanced before use, so the first call uses slot 1 and slot 0 is reached
        // only after wrapping at 32.
        instance.lastRicochetUsed++;
        if (instance.lastRicochetUsed >= instance.ricochetEffects.Length)
        {
            instance.lastRicochetUsed = 0;
        }

        if (!instance.ricochetEffects[instance.lastRicochetUsed])
        {
            // Clones copy the template's position, rotation and parent.
            GameObject gameObject = Object.Instantiate(instance.ricochetEffect, instance.ricochetEffect.transform.position, instance.ricochetEffect.transform.rotation, instance.ricochetEffect.transform.parent);
            instance.ricochetEffects[instance.lastRicochetUsed] = gameObject.GetComponent<ParticleSystem>();
        }

        ParticleSystem particleSystem = instance.ricochetEffects[instance.lastRicochetUsed];
        // Scale is recomputed from the template each time, so an earlier scaleMod does not carry
        // over.
        particleSystem.transform.localScale = instance.ricochetEffect.transform.localScale * scaleMod;
        particleSystem.transform.position = pos;
        // Points the effect's forward axis along dir.
        particleSystem.transform.LookAt(pos + dir);
        particleSystem.Play();
        particleSystem.gameObject.SetActive(value: true);
    }

    public static GameObject CreateElementalAt(Vector3 pos, ElementType elementalData, bool smallVersion = false)
    {
        GameObject gameObject;
        // An element type with no rooster entry throws KeyNotFoundException here.
        if (!smallVersion)
        {
            gameObject = instance.poolDic[elementalData].GetPooledObj();
        }
        else
        {
            gameObject = instance.poolDic[elementalData].GetPooledObjSmall();
        }

        // Switching off and on again reruns the object's OnEnable even when a still-active object
        // is reused from the ring.
        gameObject.SetActive(value: false);
        gameObject.transform.position = pos;
        gameObject.SetActive(value: true);
        return gameObject;
    }

    public static GameObject CreateElementalAtRandomCapsulePos(CapsuleCollider cc, ElementType elementalData, bool smallVersion = false)
    {
        // Offsets the transform position by u.Range over ±radius on x and z and over ±height/2 on
        // y; e.g. height 2 passes -1 and 1 for y.
        Vector3 position = cc.transform.position;
        position.x += u.Range(0f - cc.radius, cc.radius);
        position.y += u.Range((0f - cc.height) * 0.5f, cc.height * 0.5f);
        position.z += u.Range(0f - cc.radius, cc.radius);
        return CreateElementalAt(position, elementalData, smallVersion);
    }

    /// <summary>
    /// Same offsets as the capsule version, read from a CharacterController.
    /// </summary>
    public static GameObject CreateElementalAtRandomCCPos(CharacterController cc, ElementType elementalData, bool smallVersion = false)
    {
        Vector3 position = cc.transform.position;
        position.x += u.Range(0f - cc.radius, cc.radius);
        position.y += u.Range((0f - cc.height) * 0.5f, cc.height * 0.5f);
        position.z += u.Range(0f - cc.radius, cc.radius);
        return CreateElementalAt(position, elementalData, smallVersion);
    }

    internal void BulletHitOnObject(RaycastHit hit)
    {
        BulletHitOnObject(hit.collider.tag, hit.point);
    }

    internal void BulletHitOnObject(string tag, Vector3 spawnPos)
    {
        // Only the "green" and "cloth" tags spawn debris, small leaves or cloth; any other tag
        // produces nothing.
        if (tag == "green")
        {
            CreateElementalAt(spawnPos, ElementType.Leaves, smallVersion: true);
        }
        else if (tag == "cloth")
        {
            CreateElementalAt(spawnPos, ElementType.Cloth, smallVersion: true);
        }
    }

    public void ShowTeleportEffect(Vector3 spawnPos)
    {
    }

    internal static void PlayFleshContactSoundAt(Vector3 position)
    {
        // Flesh hits play at a quarter of full volume.
        PlayRandomAudioClipAtPos(instance.sfxFleshHit, position, 1f / 4f);
    }

    internal GameObject GetPooledBlood(Vector3 hitpoint, Quaternion rotation)
    {
        // effectIdx is shared with GetKriptoPooledBlood and advanced before use, so calls cycle
        // through the prefabs; each call instantiates a new object rather than reusing one.
        effectIdx++;
        if (effectIdx >= bloodPrefabs.Length)
        {
            effectIdx = 0;
        }

        GameObject gameObject = Object.Instantiate(bloodPrefabs[effectIdx].gameObject, hitpoint, rotation);
        BFX_BloodSettings component = gameObject.GetComponent<BFX_BloodSettings>();
        component.LightIntensityMultiplier = 1.6f;
        // Tells the blood effect where the floor lies below the hit point.
        component.GroundHeight = GetFloorHeight(hitpoint);
        return gameObject;
    }

    internal GameObject GetKriptoPooledBlood(Vector3 hitpoint, Quaternion rotation)
    {
        effectIdx++;
        // Wraps by the normal kripto list length, and the purple list is indexed the same way, so
        // it must be at least as long.
        if (effectIdx >= bloodKriptoPrefabs.Length)
        {
            effectIdx = 0;
        }

        GameObject gameObject;
        if (BloodSwitcher.CensorOn())
        {
            gameObject = Object.Instantiate(bloodKriptoPrefabsPurple[effectIdx], hitpoint, rotation);
        }
        else
        {
            gameObject = Object.Instantiate(bloodKriptoPrefabs[effectIdx], hitpoint, rotation);
        }

        BFX_BloodSettings component = gameObject.GetComponent<BFX_BloodSettings>();
        component.LightIntensityMultiplier = 1.6f;
        component.GroundHeight = GetFloorHeight(hitpoint);
        // Stores the new object, then destroys whatever sits in the following slot; since the slot
        // after the newest is always cleared, at most 63 of the 64 slots hold live blood.
        kriptobloods[lastCriptoBlood] = gameObject;
        int nextIndex = lastCriptoBlood + 1;
        if (nextIndex >= numKriptoBlods)
        {
            nextIndex = 0;
        }

        if ((bool)kriptobloods[nextIndex])
        {
            Object.Destroy(kriptobloods[nextIndex]);
        }

        lastCriptoBlood++;
        if (lastCriptoBlood >= numKriptoBlods)
        {
            lastCriptoBlood = 0;
        }

        return gameObject;
    }

    private static float GetFloorHeight(Vector3 pos)
    {
        // Casts down at most 16 units against the floor layer (Ray normalizes its direction, so
        // the ×10 does not change the reach) and returns -1.6 when nothing is hit.
        if (Physics.Raycast(new Ray(pos, Vector3.down * 10f), out var hitInfo, 16f, LayerData.instance.layerFloor))
        {
            return hitInfo.point.y;
        }

        return -1.6f;
    }

    internal static void PlayRandomAudioClipAtPos(AudioClip[] soundList, Vector3 position, float volume = 1f)
    {
        // An empty list plays nothing.
        if (soundList.Length != 0)
        {
            SoundManager.PlaySoundAt(soundList[u.Range(0, soundList.Length)], position, volume);
        }
    }

    internal static void PlayContactSoundAt(Vector3 position, ElementalData[] elementalParts)
    {
        if (elementalParts == null || elementalParts.Length == 0)
        {
            return;
        }

        // One part is picked by a u.Range index, then a collision clip plays for each rooster
        // entry with that part's type.
        int partIndex = u.Range(0, elementalParts.Length);
        ElementalData elementalData = elementalParts[partIndex];
        for (int i = 0; i < instance.elementalRooster.Length; i++)
        {
            if (instance.elementalRooster[i].elementType == elementalData.elementType)
            {
                PlayRandomAudioClipAtPos(instance.elementalRooster[i].sfxCollisions, position);
            }
        }
    }

    internal static void PlayBreakSoundAt(Vector3 position, ElementalData[] elementalParts)
    {
        if (elementalParts == null || elementalParts.Length == 0)
        {
            return;
        }

        // Same selection as PlayContactSoundAt but with the destruction clips.
        int partIndex = u.Range(0, elementalParts.Length);
        ElementalData elementalData = elementalParts[partIndex];
        for (int i = 0; i < instance.elementalRooster.Length; i++)
        {
            if (instance.elementalRooster[i].elementType == elementalData.elementType)
            {
                PlayRandomAudioClipAtPos(instance.elementalRooster[i].sfxDestroy, position);
            }
        }
    }

    internal void ShowBulletEffects(Bullet bullet, RaycastHit hit)
    {
        // Spawns three small steel elementals at the hit point.
        int effectCount = 3;
        for (int i = 0; i < effectCount; i++)
        {
            CreateElementalAt(hit.point, ElementType.Steel, smallVersion: true);
        }
    }
}
