/*
 * One tile of the 5x5 board for the current layer. A click flips this tile and its up, down, left
 * and right neighbours on the board. In the 3D cube list it flips the same cells, plus the cell at
 * the same position in the layers above and below. It then records or removes the move in
 * caoZuoList, refreshes the zhiDao display and checks for a win.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreKuaiItem : MonoBehaviour {
    public Image kuaiImage;
    int kuaiIndex;
    [HideInInspector]
    public bool isFanSe;

	void Start () {
		
	}
	
	void Update () {
		
	}

    public void SetKuai(int kuaiIndex)
    {
        this.kuaiIndex = kuaiIndex;
    }

    public void OnKuaiClick(bool isCheXiao = false)
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        // 如果开启了机器答案
        if (GameManager.gameManagerInsta.gamePanel.zhiDaoShouZhi.gameObject.activeInHierarchy)
        {
            // 点击的方块不在已有过的数据中 忽略
            if (!GameManager.gameManagerInsta.gamePanel.CheckIsZhiDaoKuai(this))
            {
                return;
            }
            GameManager.gameManagerInsta.gamePanel.zhiDaoIndex++;
        }


        // 记录要翻色的方块
        List<int> fanSeIndexList = new List<int>();
        // Row and column in the 5x5 grid. For example, kuaiIndex 7 gives row 1, column 2, so tiles
        // 2, 12, 6 and 8 flip along with it.
        int hang = kuaiIndex / 5;
        int lie = kuaiIndex % 5;

        // 1.自身翻色
        DoFanSe();
        int currentKuaiIndex = GameManager.gameManagerInsta.gamePanel.currentCeng * 25 + kuaiIndex;
        fanSeIndexList.Add(currentKuaiIndex);

        if (isCheXiao)
        {
            // Undo removes the last recorded move instead of adding one. Flipping is its own
            // inverse, so replaying the click restores the board. It removes the last entry
            // whichever tile this is.
            GameManager.gameManagerInsta.gamePanel.caoZuoList.RemoveAt(GameManager.gameManagerInsta.gamePanel.caoZuoList.Count - 1);
        }
        else
        {
            GameManager.gameManagerInsta.gamePanel.caoZuoList.Add(currentKuaiIndex);
        }

        // 翻色处理
        if (hang != 0)
        {
            GameManager.gameManagerInsta.gamePanel.kuaiItemList[kuaiIndex - 5].DoFanSe();
            fanSeIndexList.Add(GameManager.gameManagerInsta.gamePanel.currentCeng * 25 + kuaiIndex - 5);
        }
        if (hang != 4)
        {
            GameManager.gameManagerInsta.gamePanel.kuaiItemList[kuaiIndex + 5].DoFanSe();
            fanSeIndexList.Add(GameManager.gameManagerInsta.gamePanel.currentCeng * 25 + kuaiIndex + 5);
        }
        if (lie != 0)
        {
            GameManager.gameManagerInsta.gamePanel.kuaiItemList[kuaiIndex - 1].DoFanSe();
            fanSeIndexList.Add(GameManager.gameManagerInsta.gamePanel.currentCeng * 25 + kuaiIndex - 1);
        }
        if (lie != 4)
        {
            GameManager.gameManagerInsta.gamePanel.kuaiItemList[kuaiIndex + 1].DoFanSe();
            fanSeIndexList.Add(GameManager.gameManagerInsta.gamePanel.currentCeng * 25 + kuaiIndex + 1);
        }

        // The layers above and below get only their cube flipped and no board tile, because
        // kuaiItemList is indexed by kuaiIndex alone.
        if(GameManager.gameManagerInsta.gamePanel.currentCeng != 0)
        {
            fanSeIndexList.Add((GameManager.gameManagerInsta.gamePanel.currentCeng - 1) * 25 + kuaiIndex);
        }
        if(GameManager.gameManagerInsta.gamePanel.currentCeng != GamePanel.cengCount - 1)
        {
            fanSeIndexList.Add((GameManager.gameManagerInsta.gamePanel.currentCeng + 1) * 25 + kuaiIndex);
        }

        foreach (int fanSeIndex in fanSeIndexList)
        {
            GameManager.gameManagerInsta.gamePanel.cubeItemList[fanSeIndex].DoFanSe();
        }

        GameManager.gameManagerInsta.gamePanel.ShowZhiDao();
        GameManager.gameManagerInsta.gamePanel.CheckGameOver();
    }

    /// <summary>
    /// 翻色
    /// </summary>
    public void DoFanSe()
    {
        isFanSe = !isFanSe;
        if (isFanSe)
        {
            kuaiImage.color = Color.black;
        }
        else
        {
            kuaiImage.color = Color.white;
        }
    }
}
