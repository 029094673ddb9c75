/*
 * The level selection screen. Each time it is enabled, it rebuilds 100 level buttons, sizes the
 * grid to fit them and shifts the grid toward the next level to play. In edit mode it paints
 * levels with no data file red; otherwise, when the system language is SystemLanguage.Chinese, it
 * shows the recommended game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Umeng;

public class StartPanel : MonoBehaviour
{
    public GameObject preLevelItem;
    public GridLayoutGroup grid;
    public Text passLevlText;

    List<PreLevelItem> levelItemList = new List<PreLevelItem>();

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        RefreshGameLevels();
        GameManager.gameManagerInsta.sceneCamera.backgroundColor = Color.white*0.9f;


        // 编辑模式标记无数据的关卡
        if (GameManager.gameManagerInsta.isEditMode)
        {
            for (int i = 0; i < levelItemList.Count; i++)
            {
                // Button i is level i+1, whose data would be the text asset GameLevelDatas/<level>
                // under Resources.
                TextAsset textAsset = Resources.Load("GameLevelDatas/" + (i + 1).ToString()) as TextAsset;
                if (textAsset == null)
                {
                    levelItemList[i].levelBkImage.color = Color.red;
                }
            }
        }

        if (!GameManager.gameManagerInsta.isEditMode && Application.systemLanguage == SystemLanguage.Chinese)
        {
            GameManager.gameManagerInsta.tuiJianGame.ShowTuiJianGame();
        }
    }

    /// <summary>
    /// 重置进度
    /// </summary>
    public void OnResetJinDuClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        CommonDefine.passLevelList.Clear();
        CommonDefine.SavePassLevel();
        RefreshGameLevels();
    }

    void RefreshGameLevels()
    {
        foreach (var item in levelItemList)
        {
            // DestroyImmediate removes the old buttons now, so childCount below counts only the
            // new ones; Destroy would wait until the frame ends.
            DestroyImmediate(item.gameObject);
        }
        levelItemList.Clear();

        // 最大100关
        for (int i = 1; i <= 100; i++)
        {
            PreLevelItem levelItem = Instantiate(preLevelItem, grid.transform).GetComponent<PreLevelItem>();
            levelItem.SetLevelData(i);
            levelItemList.Add(levelItem);
        }

        // 调整GridLayoutGroup高度
        float childCount = grid.transform.childCount;
        int lieCount = 4;
        // childCount is a float, so nothing is rounded here: 100 buttons give 103/4 = 25.75 rows
        // of cell height plus 3, then 24.75 spacings.
        float sizeY = (childCount + lieCount - 1) / lieCount * grid.cellSize.y + 3;
        sizeY += ((childCount + lieCount - 1) / lieCount - 1) * grid.spacing.y;
        grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sizeY);


        // 修改过关文字
        passLevlText.text = CommonDefine.passLevelList.Count + "/" + 100;

        // 定位当前关卡
        int maxLevel = 0;
        foreach (int level in CommonDefine.passLevelList)
        {
            if (level > maxLevel)
            {
                maxLevel = level;
            }
        }
        maxLevel += 1;
        int height = maxLevel / grid.constraintCount;
        // The offset is based on the first unpassed level. For example, with 9 as the highest
        // passed level and constraintCount 4, 10/4 = 2 rows, which gives an offset of 0.
        grid.transform.localPosition = new Vector3(0, (height - 2) * (grid.cellSize.y + grid.spacing.y), 0);
    }
}
