/*
 * A shared overlay that shows either a blocking loading indicator or an error message box. Static
 * entry points pass calls on to the single live instance, which Awake sets and OnDestroy clears. A
 * critical message offers a different button from an ordinary one. onCrash and onRetry close the
 * overlay and then hand control to NetworkConnect.
 */
using UnityEngine;

public class BlockPannel : MonoBehaviour {

    public static BlockPannel instance = null;
    public UIPanel panel;
    public GameObject block;
    public GameObject indicator;

    public GameObject ErrBox;
    public UILabel msg;
    public GameObject btnCritical;
    public GameObject btnOK;
    void Awake() {
        instance = this;
    }
    void OnDestroy() {
        instance = null;
    }
    //이사용자가 이미 접속중이라는 메시지는 이코드 사용함. 
    public static void showMessage(string message, bool isCritical = false) {
        // With no live instance (before Awake or after OnDestroy), the call is silently dropped.
        if (instance) {
            instance.wrap_showMessage(message, isCritical);
        }
    }
    void wrap_showMessage(string message, bool isCritical = false) {
        GameUtils.GameDebug.Log("show message : " + message);
        msg.text = message;
        ErrBox.SetActive(true);
        if(block) block.SetActive(true);
        // Exactly one of the two buttons is visible: btnCritical for critical messages, btnOK
        // otherwise.
        btnCritical.SetActive(isCritical);
        btnOK.SetActive(!isCritical);
        panel.gameObject.SetActive(true);
    }

    public static void ShowBlock(bool b) {
        if (instance) {
            instance.wrap_ShowBlock(b);
        }
    }
    void wrap_ShowBlock(bool b) {
        // The animation restarts only when turning the block on while it is not already playing,
        // so repeated ShowBlock(true) calls don't reset it.
        if (!panel.animation.isPlaying && b) {
            panel.animation.Rewind();
            panel.animation.Play();
        }
        block.SetActive(b);
        indicator.SetActive(b);
        panel.gameObject.SetActive(b);
    }

    public void onClose(bool isCloseMsgBox = true) {
        block.SetActive(false);
        indicator.SetActive(false);
        ErrBox.SetActive(false);
        panel.gameObject.SetActive(false);
        // Open popups are closed only when Global.MAIN exists.
        if (isCloseMsgBox && Global.MAIN != null)
        {
            MsgBox.closePopup();
        }
    }
    void onCrash() {
        onClose();
        Singleton<NetworkConnect>.Instance.Crash();
    }
    void onRetry() {
        onClose();
        Singleton<NetworkConnect>.Instance.Retry();
    }
}
