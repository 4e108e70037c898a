/*
 * Pause overlay that freezes play by setting both the Unity and DOTween time scales to 0 in Show
 * and back to 1 in Hide. Show stops all sound and music, so Continue restarts PaseOpeningClip.
 */
using UnityEngine;
using DG.Tweening;
public class PausePanel : Panel
{
    public string PaseOpeningClip = "movebgm";
    void Start()
    {
    }
    public void ButtonHome_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();
        UI.stagePanel.Show();
        AudioManager.PlaySound("click");
    }
    public void ButtonRestart_Click()
    {
        UI.gamePanel.HideContent();
        // The gamePanel content is hidden before the stage loads, and the panels are switched
        // afterwards.
        Game.LoadStage(0);
        UI.HideAllPanel();
        UI.gamePanel.Show();
        AudioManager.PlaySound("click");
    }
    public void ButtonStore_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();
        UI.storePanel.Show(Game.userData.stageId);
    }
    public void ButtonContinue_Click()
    {
        // Hide restores the time scales before the music resumes.
        Hide();
        AudioManager.PlaySound("click");
        AudioManager.PlayMusic(PaseOpeningClip, true);
    }

    public override void Show()
    {
        AudioManager.StopSound(null);
        AudioManager.StopMusic(null);
        base.Show();
        Time.timeScale = 0;
        DOTween.timeScale = 0;
    }
    public override void Hide()
    {
        base.Hide();
        Time.timeScale = 1;
        DOTween.timeScale = 1;
    }
}
