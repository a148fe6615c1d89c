/*
 * Backlog row whose voice button plays CvPath through the shared Stage.AudioSource. The static
 * AudioPlayingCell marks which cell owns playback. Starting a new clip ends the previous owner's
 * playing state, and an OnAudioFinished scheduled for the clip's length clears the flag.
 */
using AVG;
using AVG.UI;
using UnityEngine;
using UnityEngine.UI;

public class BacklogCell : TableViewCell
{
    public UIImage Bg;
    public UIText Txt;
    public UIImage Bg2;
    public UIText Txt2;
    public Button BtnCv;
    public UIImage Head;
    public bool IsPlaying = false;
    public string CvPath;
    public static BacklogCell AudioPlayingCell;

    public override void OnCreate()
    {
        rectTransform.sizeDelta = new Vector2(570, 150);
    }

    public void OnCvClick()
    {

        AudioClip clip = AudioLoadMgr.I.LoadSync(CvPath);
        Stage.AudioSource.Stop();
        if (AudioPlayingCell != null)
        {
            AudioPlayingCell.OnAudioFinished();
        }
        AudioLoadMgr.I.Destroy(Stage.AudioSource.clip);
        Stage.AudioSource.clip = clip;
        Stage.AudioSource.Play();
        AudioPlayingCell = this;
        IsPlaying = true;
        Invoke("OnAudioFinished", clip.length);
    }

    void Update()
    {
        // Every 30th frame, a cell that is still flagged as playing but has lost ownership resets
        // itself.
        if (IsPlaying && Time.frameCount % 30 == 0)
        {
            if (AudioPlayingCell != this)
            {
                OnAudioFinished();
            }
        }

    }

    public void OnAudioFinished()
    {
        if (IsPlaying)
        {
            // Cancels the pending OnAudioFinished from OnCvClick, together with any other Invoke
            // on this cell.
            CancelInvoke();
            IsPlaying = false;
            BtnAnimStop();
        }
    }

    public void BtnAnimStop()
    {
        Utils.Log("stop:" + CvPath);
    }
}
