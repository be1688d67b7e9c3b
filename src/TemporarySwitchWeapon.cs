using UnityEngine;

public class TemporarySwitchWeapon : MonoBehaviour
{
    public static TemporarySwitchWeapon I;
    
    [SerializeField] private GameObject[] array;
    /// <summary>
    /// Starting at 1 means the array needs at least two entries, or the first UpdateObjects goes
    /// out of range.
    /// </summary>
    private int _index = 1;
    private void Awake()
    {
        I = this;
    }

    void Start()
    {
        UpdateObjects();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Switch(-1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Switch(1);
        }
    }

    void Switch(int inc)
    {
        _index += inc;
        // Example with 3 entries: index 2 plus 1 becomes 0, and index 0 minus 1 becomes 2.
        if (_index >= array.Length)
        {
            _index = 0;
        }
        else if (_index < 0)
        {
            _index = array.Length - 1;
        }
        UpdateObjects();
    }

    void UpdateObjects()
    {
        // All entries are hidden first, so only the selected one remains active.
        for (int i = 0; i < array.Length; i++)
        {
            array[i].SetActive(false);
        }
        array[_index].SetActive(true);
    }

    public Vector2 GetCurrentSpriteSize()
    {
        // Expects the first child to hold a SpriteRenderer; rect.size is the width and height in
        // texture pixels.
        return array[_index].transform.GetChild(0).GetComponentInChildren<SpriteRenderer>().sprite.rect.size;
    }
}
