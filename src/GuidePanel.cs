/*
 * Guide screen whose OK button stays disabled for 2 seconds after Start and then hides the panel
 * when clicked.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GuidePanel : Panel {

    public Button buttonOK;

    void Start()
    {
        buttonOK.interactable = false;
        buttonOK.onClick.AddListener(ButtonOK_Click);
        DOVirtual.DelayedCall(2, () => { buttonOK.interactable = true; });
    }

    void ButtonOK_Click()
    {
        Hide();
    }
}
