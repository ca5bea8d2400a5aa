using UnityEngine;
using UnityEngine.UI;

//component to handle clicking on local level buttons
public class LevelSelectPanel : MonoBehaviour
{
    public LevelButton[] levelButtons;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Runs in Start, so each LevelButton's Awake has already assigned its button.
            levelButtons[i].button.onClick.AddListener(() =>
            {
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
