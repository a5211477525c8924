/*
 * Handles the Escape key. If the shop panel exists and is active, the key closes it; otherwise the
 * game pauses and shows the SDK exit dialog on the login scene, or a translated confirm alert
 * elsewhere, whose callback resumes time and may step back one scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class BackButtonManager : MonoBehaviour {
    //返回键监控
    void Update () {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            if (ShopPanel.Instance != null) {
                if (ShopPanel.Instance.gameObject.activeSelf) {
                    ShopPanel.Instance.OnExitButtonDelegate ();
                } else {
                    this.CloseTips ();
                }
            } else {
                this.CloseTips ();
            }
        }
    }
    //关闭游戏
    void CloseTips () {
        // Pauses the game while a dialog is open; BackButtonCallback sets it back to 1.
        Time.timeScale = 0;
        if (SceneManager.GetActiveScene ().name.Equals ("Scene_Login")) {
            Yodo1SDKManager.Instance.ShowExitGame ();
        } else {
            Yodo1U3dUtils.ShowAlert (" ", GUIUtils.GetTermTranslation ("BACK_TIPS"),
                GUIUtils.GetTermTranslation ("CANCEL"), GUIUtils.GetTermTranslation ("SURE"), string.Empty, this, BackButtonCallback);
        }
    }
    //返回回调
    void BackButtonCallback (string msg) {
        Time.timeScale = 1f;
        // Only the reply "0" changes scene; any other reply just resumes play.
        if (msg.Equals ("0")) {
            // Scenes other than Home and Fight get no navigation.
            switch (SceneManager.GetActiveScene ().name) {
                case "Scene_Home":
                SingleClass<SceneMgr>.Instance.ToScene (SceneType.Login);
                    break;
                case "Scene_Fight":
                SingleClass<SceneMgr>.Instance.ToScene (SceneType.Home);
                    break;
            }
        }
    }
}
