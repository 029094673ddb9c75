/*
 * Plays one-shot button and success sounds through a single AudioSource. Muting sets that source's
 * volume to 0, which one-shot sounds also follow.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public AudioSource audioSource;
    public AudioClip successAudio;
    public AudioClip buttonAudio;

	void Start () {
		
	}
	
	void Update () {
		
	}

    /// <summary>
    /// 刷新声音按钮显示状态
    /// </summary>
    public void RefreshSoundButton(bool isOpenSound)
    {
        // Also shows the muted marker on the game panel and saves the setting before the volume
        // changes.
        GameManager.gameManagerInsta.gamePanel.closeSoundFlg.SetActive(!isOpenSound);
        CommonDefine.SaveSound(isOpenSound);

        if (isOpenSound)
        {
            audioSource.volume = 1;
        }
        else
        {
            audioSource.volume = 0;
        }
    }

    /// <summary>
    /// 播放成功音效
    /// </summary>
    public void PlaySuccessAudio()
    {
        audioSource.PlayOneShot(successAudio);
    }

    /// <summary>
    /// 播放按钮音效 
    /// </summary>
    public void PlayButtonAudio()
    {
        audioSource.PlayOneShot(buttonAudio);
    }
}
