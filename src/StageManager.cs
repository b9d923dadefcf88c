using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the chosen stage for the whole run and the cleared stages in PlayerPrefs.
/// </summary>
public class StageManager : SingletonMonoBehaviour<StageManager>
{
    public int StageNumber;
    public bool isSelected;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void clearStage(int stage)
    {
        PlayerPrefs.SetInt(Const.CLEARED_SCENE_ + stage, 1);
    }

    public bool isCleared(int stage)
    {
        return PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + stage, 0) == 1;
    }

    public void selectStage(int stage)
    {
        StageNumber = stage;
        isSelected = true;
    }

    public void OnTapRetryStage(int stage)
    {
        SceneManager.LoadScene(getSceneName(stage));
    }

    /// <summary>
    /// Stages 1 to 30 are "stage" plus the number; 31 and 32 are the SP scenes.
    /// </summary>
    public static string getSceneName(int stage)
    {
        if (stage == Const.STAGE_SP)
        {
            return Const.SP_SCENE;
        }
        if (stage == Const.STAGE_SP + 1)
        {
            return Const.SP_SCENE_2;
        }
        return Const.SCENE_STAGE + stage;
    }
}
