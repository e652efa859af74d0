/*
 * Start-screen behaviour. Start wires the first button to show an increasing click counter in the
 * tip text, and the second button to load the main_scene scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartSceneMono : MonoBehaviour
{

    public Text txt_tip;

    public Button btn1;
    public Button btn2;

    private string mainScene = "main_scene";

    private int testIndex = 1;

    // Use this for initialization
    void Start()
    {
        this.btn1.onClick.AddListener(() =>
        {
            this.txt_tip.text = "点击调试：" + testIndex;
            // The counter starts at 1, so the first click shows 1 and the second shows 2.
            testIndex++;
        });

        this.btn2.onClick.AddListener(() =>
        {
            this.txt_tip.text = "即将切换场景";
            Logger.Log("跳转到主动场景");
            // SceneManager.LoadScene completes on the next frame, so the text set on the following
            // line still lands on this scene's label.
            SceneManager.LoadScene(mainScene);
            this.txt_tip.text = "切换场景完毕";
        });
    }
}
