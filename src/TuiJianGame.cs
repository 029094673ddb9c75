/*
 * Shows one recommended game, picked at random from a list fetched once over HTTP. The list is
 * static and shared by every instance: null means not fetched yet, and empty means the fetch
 * failed or gave no usable rows. The first ShowTuiJianGame starts the fetch, which calls
 * ShowTuiJianGame again on success. Closing sets a static flag that keeps the panel hidden while
 * the app runs.
 */
using System.Collections;
using System.Collections.Generic;
using Umeng;
using UnityEngine;
using UnityEngine.UI;

public class TuiJianData
{
    public string gameName;
    public Sprite gameIcon;
    public string appstoreUrl;
    public string androidUrl;
}

public class TuiJianGame : MonoBehaviour
{
    public Image gameIcon;
    public Text gameName;

    // 支持推荐的游戏
    static List<TuiJianData> tuiJianList;
    // 当前随机显示的
    TuiJianData currentTuiJianData;
    // 是否关闭了推荐游戏
    static bool isCloseTuiJian = false;

    void Start()
    {
        // The icon and name stay hidden until ShowTuiJianGame has data to put in them.
        gameIcon.gameObject.SetActive(false);
        gameName.transform.parent.gameObject.SetActive(false);
    }

    void Update()
    {

    }

    public void ShowTuiJianGame()
    {
        // 开始拉取网络
        if (tuiJianList == null)
        {
            // 拉取网络
            StartCoroutine(LoadTuiJian());
        }
        else
        {
            // 已经拉取过网络了
            if (tuiJianList.Count == 0 || isCloseTuiJian)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);

            gameIcon.gameObject.SetActive(true);
            gameName.transform.parent.gameObject.SetActive(true);

            // 随机组织内容
            currentTuiJianData = tuiJianList[CommonDefine.RandomInt(0, tuiJianList.Count - 1)];
            gameIcon.sprite = currentTuiJianData.gameIcon;
            gameName.text = currentTuiJianData.gameName + "已上线\r\n<点击下载>";
        }
    }

    IEnumerator LoadTuiJian()
    {
        WWW www = new WWW("http://recommend.example:8080/TuiJian/hbws.txt");
        yield return www;

        List<TuiJianData> loadList = new List<TuiJianData>();
        if (www.error == null)
        {
            // The text holds one game per CRLF-separated row, with name, icon path, store link and
            // Android link separated by commas; rows with fewer than four fields are skipped.
            string[] arrRows = www.text.Split(new string[]{ "\r\n" }, System.StringSplitOptions.None);
            foreach (string item in arrRows)
            {
                TuiJianData tuiJianData = new TuiJianData();
                string[] arrCols = item.Split(',');
                if (arrCols.Length < 4)
                {
                    continue;
                }
                tuiJianData.gameName = arrCols[0];
                string iconUrl = arrCols[1];
                tuiJianData.appstoreUrl = arrCols[2];
                tuiJianData.androidUrl = arrCols[3];

                // Icons are fetched one at a time from the same base address; if one fails, the
                // game is still listed with a null icon.
                www = new WWW("http://recommend.example:8080/TuiJian/" + iconUrl);
                yield return www;

                if (www.error == null)
                {
                    Texture2D texture = www.texture;
                    tuiJianData.gameIcon = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
                
                loadList.Add(tuiJianData);
            }

            tuiJianList = loadList;
            ShowTuiJianGame();
        }
        else
        {
            // The list is set to empty rather than null, so later calls hide the panel instead of
            // fetching again.
            tuiJianList = loadList;
        }
    }

    public void OnTuiJianClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        // Opens the Android link of the game currently shown, logs an analytics event, and hides
        // the panel.
        Application.OpenURL(currentTuiJianData.androidUrl);
        Analytics.Event("999");
        gameObject.SetActive(false);
    }

    public void OnCloseTuiJianClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonAudio();

        isCloseTuiJian = true;
        gameObject.SetActive(false);
    }
}
