/*
 * Fills the central level card for the selected level: the level image, the name, three trophy
 * texts and icons, and the best time. The image is tinted white when the level is unlocked, or to
 * 60% grey when it is not. SetDetails does nothing when it is handed the same LevelDetails
 * reference as last time, unless forceUpdate is set. Until trophy 1 is completed, trophies 2 and 3
 * are made invisible, their texts are masked, and the best time shows dashes. The icon for trophy
 * 2 depends on the level's bonus objective type.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * card that displays biker name, icon, trophy progress, and information about each level
 * always in the middle of the StartScreen
 */
public class LevelDisplay : MonoBehaviour
{
    //references to be set in editor - component parts
    public Text levelName;
    public Image trophy1;
    public Image trophy2;
    public Image trophy3;

    public Text trophyText1;
    public Text trophyText2;
    public Text trophyText3;

    public Image levelImage;

    public Text bestTime;

    //references to be set in editor - trophy sprites
    [Header("default sprites")]
    public Sprite trophy1Sprite;
    public Sprite trophy2AirSprite;
    public Sprite trophy2BackFlipSprite;
    public Sprite trophy2CollectSprite;
    public Sprite trophy2FrontFlipSprite;
    public Sprite trophy3Sprite;

    /// <summary>
    /// This is compared by reference, so redrawing the same LevelDetails object after its progress
    /// changes needs forceUpdate.
    /// </summary>
    private LevelDetails previousDetails;

    //called when a new level is selected
    public void SetDetails(LevelDetails levelDetails, bool forceUpdate = false)
    {
        if (levelDetails != previousDetails || forceUpdate)
        {
            previousDetails = levelDetails;
            levelImage.sprite = (levelDetails.GetLevelSprite());

            // Only RGB is replaced, so the image keeps its current alpha.
            Color c = levelImage.color;
            if (levelDetails.UnlockedLevel())
            {
                c.r = 1;
                c.g = 1;
                c.b = 1;
            }
            else
            {
                c.r = .6f;
                c.g = .6f;
                c.b = .6f;
            }
            levelImage.color = c;

            trophyText1.text = (levelDetails.GetTrophy1Text());
            trophyText2.text = (levelDetails.GetTrophy2Text());
            trophyText3.text = (levelDetails.GetTrophy3Text());

            levelName.text = (levelDetails.name);

            // Locked and completed trophies use the same sprites and differ only in alpha: 0.3 for
            // locked, 1 for completed.
            Color lockedColor = new Color(1, 1, 1, 0.3f);
            Color unlockedColor = new Color(1, 1, 1, 1);

            // The trophy 2 and 3 texts were already written above, and this branch overwrites them
            // with ???, so the order of these steps matters.
            if (!levelDetails.CompletedTrophy1())
            {
                trophy1.sprite = (trophy1Sprite);
                trophy1.color = lockedColor;


                // An alpha of 0 hides the icons while leaving their GameObjects in place.
                Color invisible = new Color(1, 1, 1, 0);
                trophy2.color = invisible;
                trophy3.color = invisible;

                trophyText2.text = ("???");
                trophyText3.text = ("???");

                bestTime.text = ("--:--:--");

            }
            else
            {
                trophy1.sprite = (trophy1Sprite);
                trophy1.color = unlockedColor;

                // The color assignments below set alpha back to 0.3 or 1, which undoes the
                // invisible colour from the other branch.
                trophy2.gameObject.SetActive(true);
                trophy3.gameObject.SetActive(true);

                if (!levelDetails.CompletedTrophy2())
                {
                    trophy2.sprite = (GetTrophy2Sprite(levelDetails));
                    trophy2.color = lockedColor;
                }
                else
                {
                    trophy2.sprite = (GetTrophy2Sprite(levelDetails));
                    trophy2.color = unlockedColor;
                }
                if (!levelDetails.CompletedTrophy3())
                {
                    trophy3.sprite = (trophy3Sprite);
                    trophy3.color = lockedColor;
                }
                else
                {
                    trophy3.sprite = (trophy3Sprite);
                    trophy3.color = unlockedColor;
                }

                bestTime.text = (levelDetails.GetBestTimeText());
            }
        }
    }

    private Sprite GetTrophy2Sprite(LevelDetails details)
    {
        // Maps each bonus objective to its sprite, for example BACK_FLIP to trophy2BackFlipSprite.
        switch (details.GetTrophy2Type())
        {
            case LevelDetails.BonusObjective.AIR_TIME: return trophy2AirSprite;
            case LevelDetails.BonusObjective.BACK_FLIP: return trophy2BackFlipSprite;
            case LevelDetails.BonusObjective.COLLECT: return trophy2CollectSprite;
            case LevelDetails.BonusObjective.FRONT_FLIP: return trophy2FrontFlipSprite;
        }
        // Any objective value not listed falls back to the air-time sprite.
        return trophy2AirSprite;
    }
}
