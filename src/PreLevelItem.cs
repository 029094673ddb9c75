/*
 * A level button in the level grid. It shows its number on green when the level is passed and on
 * grey otherwise, and opens that level on click unless it is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreLevelItem : MonoBehaviour
{
    public Image levelBkImage;
    public Text levelText;
    int currentLevel;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetLevelData(int level)
    {
        currentLevel = level;
        levelText.text = level.ToString();
        if (CommonDefine.passLevelList.Contains(level))
        {
            levelBkImage.color = new Color(74 / 255f, 140 / 255f, 74 / 255f);
        }
        else
        {
            levelBkImage.color = new Color(100 / 255f, 100 / 255f, 100 / 255f);
        }
    }

    public void OnLevelClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        int maxLevel = 0;
        foreach (int level in CommonDefine.passLevelList)
        {
            if (level > maxLevel)
            {
                maxLevel = level;
            }
        }

        // Levels unlock up to two past the highest passed one, and edit mode skips the lock. For
        // example, with 5 as the highest passed level, level 8 is refused and the prompt's &
        // becomes 7.
        if (!GameManager.gameManagerInsta.isEditMode && currentLevel - maxLevel >= 3)
        {
            GameManager.gameManagerInsta.ShowPromptText(LocalizationManager.GetGameString(enStringEnum.LevelPrompt).Replace("&", (maxLevel + 2).ToString()), true);
            return;
        }

        GameManager.gameManagerInsta.startPanel.gameObject.SetActive(false);
        GameManager.gameManagerInsta.gamePanel.ShowPanel(currentLevel);
    }
}
