/*
 * Runs one level of a five-layer, 5×5 flip puzzle. Awake creates 25 tiles for the layer in view,
 * 125 player cubes, 125 target cubes and one collider per layer. ShowPanel loads the level's move
 * list, calls DoFanSe on every cube still flipped, and replays the moves on the target cubes to
 * build the figure to match. Every move index is layer*25 + row*5 + column, the numbering that
 * undo and the guide also use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePanel : MonoBehaviour
{
    /// <summary>
    /// 层数，每层5×5
    /// </summary>
    public const int cengCount = 5;

    public GameObject preKuaiItem;
    public GameObject preCubeItem;
    public GameObject preCengBoxCollider;
    public Transform kuaiParent;
    public Transform cubeParent;
    public Transform targetCubeParent;
    public Image zhiDaoShouZhi;
    public GameObject closeSoundFlg;
    public Text levelText;
    public GameObject passPanel;
    public Text spendTimeText;

    [HideInInspector]
    public List<PreKuaiItem> kuaiItemList = new List<PreKuaiItem>();
    [HideInInspector]
    public List<PreCubeItem> cubeItemList = new List<PreCubeItem>();
    [HideInInspector]
    public List<int> caoZuoList = new List<int>();
    [HideInInspector]
    public int currentCeng;
    [HideInInspector]
    public int zhiDaoIndex;

    int level;
    // 关卡的操作（机器答案）
    List<int> levelCaoZuoList = new List<int>();
    List<PreCubeItem> targetCubeList = new List<PreCubeItem>();
    float startTime;

    void Awake()
    {
        for (int i = 0; i < 25; i++)
        {
            PreKuaiItem kuaiItem = Instantiate(preKuaiItem, kuaiParent).GetComponent<PreKuaiItem>();
            kuaiItem.SetKuai(i);
            kuaiItem.transform.localPosition = new Vector3(i % 5 * 100, -(i / 5) * 100, 0);
            kuaiItemList.Add(kuaiItem);
        }

        for (int i = 0; i < cengCount * 25; i++)
        {
            cubeItemList.Add(CreateCube(cubeParent, i));
            targetCubeList.Add(CreateCube(targetCubeParent, i));
        }

        for (int ceng = 0; ceng < cengCount; ceng++)
        {
            Instantiate(preCengBoxCollider, cubeParent).GetComponent<PreCengBoxCollider>().SetCeng(ceng);
        }
    }

    PreCubeItem CreateCube(Transform parent, int index)
    {
        PreCubeItem cubeItem = Instantiate(preCubeItem, parent).GetComponent<PreCubeItem>();
        // The cube sits at x = column-2, y = layer, z = 2-row: index 37 (layer 1, row 2, column 2)
        // sits at (0, 1, 0).
        cubeItem.transform.localPosition = new Vector3(index % 5 - 2, index / 25, 2 - index % 25 / 5);
        return cubeItem;
    }

    /// <summary>
    /// 显示关卡
    /// </summary>
    public void ShowPanel(int level)
    {
        // This must come first: on the first show, activation runs Awake, which fills the item
        // lists that the loops below and ShowCeng index.
        gameObject.SetActive(true);
        this.level = level;
        levelText.text = LocalizationManager.GetGameString(enStringEnum.GuanKa).Replace("&", level.ToString());

        levelCaoZuoList = new List<int>();
        // Without a file the move list stays empty, so the target figure stays all unflipped and
        // the guide hides at once.
        TextAsset textAsset = Resources.Load("GameLevelDatas/" + level) as TextAsset;
        if (textAsset != null)
        {
            // The file must hold comma-separated integers in 0-124 with no empty entries; a
            // trailing comma makes int.Parse throw.
            levelCaoZuoList = new List<string>(textAsset.text.Split(',')).ConvertAll(int.Parse);
        }

        for (int i = 0; i < cubeItemList.Count; i++)
        {
            if (cubeItemList[i].isFanSe)
            {
                cubeItemList[i].DoFanSe();
            }
            if (targetCubeList[i].isFanSe)
            {
                targetCubeList[i].DoFanSe();
            }
        }

        // 目标图形：每步翻转自身、同层上下左右和上下两层
        int[] fanSeOffsets = { 0, -5, 5, -1, 1, -25, 25 };
        // For example, move 30 is layer 1, row 1, column 0. It flips 30, 25, 35, 31, 5 and 55 but
        // not 29, because column 0 has no left neighbour; the guards keep every flip in its own
        // row and inside 0-124.
        foreach (int caoZuo in levelCaoZuoList)
        {
            int hang = caoZuo % 25 / 5;
            int lie = caoZuo % 5;
            int ceng = caoZuo / 25;
            bool[] isFanSe = { true, hang != 0, hang != 4, lie != 0, lie != 4, ceng != 0, ceng != cengCount - 1 };
            for (int i = 0; i < fanSeOffsets.Length; i++)
            {
                if (isFanSe[i])
                {
                    targetCubeList[caoZuo + fanSeOffsets[i]].DoFanSe();
                }
            }
        }

        caoZuoList.Clear();
        zhiDaoIndex = 0;
        zhiDaoShouZhi.gameObject.SetActive(false);
        passPanel.SetActive(false);
        ShowCeng(0);
        startTime = Time.time;
    }

    /// <summary>
    /// 显示某一层
    /// </summary>
    public void ShowCeng(int ceng)
    {
        currentCeng = ceng;
        for (int i = 0; i < 25; i++)
        {
            if (kuaiItemList[i].isFanSe != cubeItemList[ceng * 25 + i].isFanSe)
            {
                kuaiItemList[i].DoFanSe();
            }
        }
    }

    /// <summary>
    /// 检查是否过关
    /// </summary>
    public void CheckGameOver()
    {
        for (int i = 0; i < cubeItemList.Count; i++)
        {
            if (cubeItemList[i].isFanSe != targetCubeList[i].isFanSe)
            {
                return;
            }
        }

        GameManager.gameManagerInsta.soundManager.PlaySuccessAudio();
        if (!CommonDefine.passLevelList.Contains(level))
        {
            CommonDefine.passLevelList.Add(level);
            CommonDefine.SavePassLevel();
        }
        zhiDaoShouZhi.gameObject.SetActive(false);
        passPanel.SetActive(true);
        spendTimeText.text = LocalizationManager.GetGameString(enStringEnum.SpendTime) + (int)(Time.time - startTime);
    }

    /// <summary>
    /// 指导手指指向下一步
    /// </summary>
    public void ShowZhiDao()
    {
        if (!zhiDaoShouZhi.gameObject.activeSelf)
        {
            return;
        }

        // Move 57, for example, switches to layer 2 and puts the hand on tile 7. Once zhiDaoIndex
        // passes the last move, the hand is hidden.
        if (zhiDaoIndex < levelCaoZuoList.Count)
        {
            int caoZuo = levelCaoZuoList[zhiDaoIndex];
            ShowCeng(caoZuo / 25);
            zhiDaoShouZhi.transform.position = kuaiItemList[caoZuo % 25].transform.position;
        }
        else
        {
            zhiDaoShouZhi.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 是否是机器答案的下一步
    /// </summary>
    public bool CheckIsZhiDaoKuai(PreKuaiItem kuaiItem)
    {
        return currentCeng * 25 + kuaiItemList.IndexOf(kuaiItem) == levelCaoZuoList[zhiDaoIndex];
    }

    public void OnZhiDaoClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        // The level restarts so the guide begins from a fresh board. The hand must be shown after
        // ShowPanel, which hides it, and before ShowZhiDao, which returns early while the hand is
        // hidden.
        ShowPanel(level);
        zhiDaoShouZhi.gameObject.SetActive(true);
        ShowZhiDao();
    }

    public void OnSoundClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        // The flag's visibility is passed as the new sound-on value, the same parameter that
        // GameManager.Start fills from CommonDefine.isOpenSound, so a shown flag turns sound on.
        GameManager.gameManagerInsta.soundManager.RefreshSoundButton(closeSoundFlg.activeSelf);
    }

    public void OnBackClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        gameObject.SetActive(false);
        GameManager.gameManagerInsta.startPanel.gameObject.SetActive(true);
    }

    public void OnNextLevelClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        ShowPanel(level + 1);
    }

    public void OnTryAgainClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        ShowPanel(level);
    }

    /// <summary>
    /// 撤销上一步
    /// </summary>
    public void OnCheXiaoClick()
    {
        // With no recorded moves nothing happens. Otherwise the last move's layer is shown first,
        // so that its tile index refers to that layer.
        if (caoZuoList.Count > 0)
        {
            int caoZuo = caoZuoList[caoZuoList.Count - 1];
            ShowCeng(caoZuo / 25);
            kuaiItemList[caoZuo % 25].OnKuaiClick(true);
        }
    }
}
