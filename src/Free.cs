using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Free entry on the character selection screen: the character that costs nothing, so it has no
/// lock, no text, no buy button and no unlock check. The tick marks it as selected.
/// </summary>
public class Free : MonoBehaviour
{
    public Elephant elephant;
    public Squirrel squirrel;
    public Teddy teddy;
    public Dog dog;
    public Cat cat;
    public Image tick;

    // Start is called before the first frame update
    void Start()
    {
        tick.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // While free is active, this clears every other character's tick each frame, so only one
        // tick shows.
        if (PlayerPrefs.GetInt("activefree") == 1)
        {
            tick.enabled = true;
            elephant.tick.enabled = false;
            squirrel.tick.enabled = false;
            teddy.tick.enabled = false;
            dog.tick.enabled = false;
            cat.tick.enabled = false;
        }
    }
    /// <summary>
    /// It clears every other active flag so that exactly one character is active.
    /// </summary>
    public void SelectFree()
    {
        tick.enabled = true;
        PlayerPrefs.SetInt("activefree", 1);
        PlayerPrefs.SetInt("activeelephant", 0);
        PlayerPrefs.SetInt("activecat", 0);
        PlayerPrefs.SetInt("activedog", 0);
        PlayerPrefs.SetInt("activeteddy", 0);
        PlayerPrefs.SetInt("activesquirrel", 0);
    }
}
