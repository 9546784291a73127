using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Elephant entry on the character selection screen. The tick marks it as selected, and the lock
/// image is hidden once it is unlocked.
/// </summary>
public class Elephant : MonoBehaviour
{
    public Squirrel squirrel;
    public Teddy teddy;
    public Dog dog;
    public Cat cat;
    public Free free;
    public Image tick;
    public Image locked;
    public GameObject btn;
    public Text text;

    // Start is called before the first frame update
    void Start()
    {
        // The buy button is found by name and hidden once the elephant is unlocked. The button may
        // be absent.
        btn = GameObject.Find("elephantbutton");
        if (PlayerPrefs.GetInt("elephantunlocked") == 1)
        {
            text.fontSize = 28;
            text.text = "UNLOCKED";
            if (btn)
            {
                btn.SetActive(false);
            }
        }
        tick.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt("elephantunlocked") == 1)
        {
            locked.enabled = false;
        }

        // While elephant is active, this clears every other character's tick each frame, so only
        // one tick shows.
        if (PlayerPrefs.GetInt("activeelephant") == 1)
        {
            tick.enabled = true;
            squirrel.tick.enabled = false;
            teddy.tick.enabled = false;
            dog.tick.enabled = false;
            cat.tick.enabled = false;
            free.tick.enabled = false;
        }
    }
    /// <summary>
    /// Only works once unlocked. It clears every other active flag so that exactly one character is
    /// active.
    /// </summary>
    public void SelectElephant()
    {
        if (PlayerPrefs.GetInt("elephantunlocked") == 1)
        {
            tick.enabled = true;
            PlayerPrefs.SetInt("activefree", 0);
            PlayerPrefs.SetInt("activeelephant", 1);
            PlayerPrefs.SetInt("activecat", 0);
            PlayerPrefs.SetInt("activedog", 0);
            PlayerPrefs.SetInt("activeteddy", 0);
            PlayerPrefs.SetInt("activesquirrel", 0);
        }
    }
}
