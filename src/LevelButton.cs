/*
 * Drives one entry in a scrolling level list. SetDetails fills it from a LevelDetails and shows
 * the level sprite at full brightness when the level is unlocked, or dimmed to 60% with a lock
 * icon when it is not. A click first asks the shared SnapScrollToNearest to centre this entry.
 * Only a click on the already centred, unlocked entry writes the global GameValues and opens the
 * game screen. Awake must run before SetDetails, because it finds the button whose Image serves as
 * the background.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/*
 * button used in the list of available levels on StartScene
 */
public class LevelButton : MonoBehaviour
{
    //references to be set in editor
    internal Button button;
    /// <summary>
    /// Its active state doubles as the locked flag that ShowingLocked reads.
    /// </summary>
    public Image lockImage;

    //values to be set by StartMenu
    public LevelDetails levelDetails;


    RectTransform rectTransform;
    Image background;

    private SnapScrollToNearest snap;
    /// <summary>
    /// Index of this entry in the snap list, compared against snap.GetCurrentElement on every
    /// click.
    /// </summary>
    private int position;


    //return true when level is unfinished
    public bool ShowingLocked()
    {
        return lockImage.gameObject.activeSelf;
    }

    public void SetDetails(LevelDetails levelDetails, SnapScrollToNearest snap, int position)
    {
        this.levelDetails = levelDetails;
        this.snap = snap;
        this.position = position;
        // The background is the child Button's Image, so this relies on Awake having already
        // assigned button.
        background = button.GetComponent<Image>();

        background.sprite = (levelDetails.GetLevelSprite());

        if (levelDetails.UnlockedLevel())
        {
            lockImage.gameObject.SetActive(false);
            // Only the RGB channels change, so any alpha set on the Image is kept.
            Color c = background.color;
            c.r = 1;
            c.g = 1;
            c.b = 1;
            background.color = c;
        }
        else
        {
            lockImage.gameObject.SetActive(true);
            Color c = background.color;
            c.r = .6f;
            c.g = .6f;
            c.b = .6f;
            background.color = c;
        }
    }

    public void Unlock()
    {
        StartCoroutine(UnfadeBackgroundImage());
        lockImage.gameObject.SetActive(false);
    }

    IEnumerator UnfadeBackgroundImage()
    {
        float time = 0;
        Color c = background.color;
        while (time < 1)
        {
            // The time advances by four times deltaTime each frame, so the fade lasts about 0.25
            // s; at time 0.5 every channel is 0.6 + 0.2 = 0.8.
            time += Time.deltaTime * 4;
            c.r = .6f + (time * .4f);
            c.g = c.r;
            c.b = c.r;
            background.color = c;
            yield return new WaitForEndOfFrame();
        }
        // The last loop step can push time past 1, so the colour is pinned to exact white
        // afterwards.
        c.r = 1;
        c.g = 1;
        c.b = 1;
        background.color = c;
    }

    void Awake()
    {
        button = GetComponentInChildren<Button>();
        button.onClick.AddListener(MyClick);
        rectTransform = GetComponent<RectTransform>();
    }
    //event from picking on local level
    public void MyClick()
    {
        // A click on an off-centre entry only scrolls it into the centre; a second click on the
        // centred entry plays the level.
        if (snap.GetCurrentElement() != position)
        {
            snap.ScrollTo(position);
        }
        else if (levelDetails.UnlockedLevel())
        {
            // These globals are written before PreLoadLevel and ShowGameScreen are called.
            GameValues.singlePlayer = true;
            GameValues.inDailyChallenge = false;
            GameValues.levelDetails = levelDetails;

            MenuManager.Instance.gameScreen.PreLoadLevel();
            MenuManager.Instance.ShowGameScreen();

            // The analytics event is sent only on a first open while ThrottleTutorial is false.
            if (GameValues.FirstOpen && !SaveData.ThrottleTutorial)
            {
                PluginInterface.GoogleAnalyticsInstance.LogEvent("First Open", "Clicks", "Level", 0);
            }
        }
    }

    public float GetXPosition()
    {
        return rectTransform.anchoredPosition3D.x;
    }

    public void SetScale(float sc)
    {
        // Scales below 1 are raised to 1, so 0.7 becomes 1 while 1.3 is kept, and the result is
        // applied to all three axes.
        if (sc < 1)
        {
            sc = 1;
        }

        rectTransform.localScale = new Vector3(sc, sc, sc);
    }
}
