/*
 * Exposes one scene object holding sprite arrays indexed by pack and then by level, as
 * LevelDetails.GetLevelSprite reads them.
 */
using UnityEngine;
using System;

public class LevelImages : MonoBehaviour
{
    private static LevelImages mInstance;
    public static LevelImages Instance
    {
        get
        {
            if (mInstance == null)
            {
                // The search runs only when Awake has not yet set the instance.
                mInstance = FindObjectOfType<LevelImages>();
            }
            return mInstance;
        }
    }

    private void Awake()
    {
        mInstance = this;
    }

    public PackImages[] packs;
    [Serializable]
    public class PackImages
    {
        public Sprite[] sprites;
    }
}
