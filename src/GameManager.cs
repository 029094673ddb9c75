/*
 * Gives other scripts the panels, sound manager and prompt text through the static
 * gameManagerInsta, which Awake sets; Start then applies the saved sound setting through
 * SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager gameManagerInsta;

    public bool isEditMode;
    public Camera sceneCamera;
    public StartPanel startPanel;
    public GamePanel gamePanel;
    public SoundManager soundManager;
    public TuiJianGame tuiJianGame;
    public Text promptText;

    void Awake()
    {
        gameManagerInsta = this;
    }

    void Start()
    {
        soundManager.RefreshSoundButton(CommonDefine.isOpenSound);
    }

    /// <summary>
    /// 显示提示文字
    /// </summary>
    public void ShowPromptText(string prompt, bool isShow)
    {
        promptText.text = prompt;
        promptText.gameObject.SetActive(isShow);
    }
}
