/*
 * Pause panel: while it is open, scaled time is frozen. The sound button sprite follows
 * EFFECT_ISOPEN, where the default 1 means sound is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPause : MonoBehaviour 
{

    public GameObject but_sound;//音效按钮

    public void ControlSound()
    {
        // Picks the icon for the opposite of the stored setting (1 gives the closed icon), the
        // reverse of Start's mapping.
        if (PlayerPrefs.GetInt("EFFECT_ISOPEN", 1) == 1)
        {
            but_sound.GetComponent<Image>().overrideSprite = Resources.Load("tex/closeSound1", typeof(Sprite)) as Sprite;
        }
        else
        {
            but_sound.GetComponent<Image>().overrideSprite = Resources.Load("tex/sound1", typeof(Sprite)) as Sprite;
        }
    }
	// Use this for initialization
	void Start () 
    {
        if (PlayerPrefs.GetInt("EFFECT_ISOPEN", 1) == 1)
        {
            but_sound.GetComponent<Image>().overrideSprite = Resources.Load("tex/sound1", typeof(Sprite)) as Sprite;
        }
        else
        {
            but_sound.GetComponent<Image>().overrideSprite = Resources.Load("tex/closeSound1", typeof(Sprite)) as Sprite;
        }
    }

    public void Show()
    {
        // Timescale 0 also halts scaled-time waits and tweens elsewhere; Hide sets it back to 1,
        // not to any earlier value.
        Time.timeScale = 0;
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        Time.timeScale = 1;
    }
}
