/*
 * Loads a scene named Scene_ followed by the SceneType member name, so Fight becomes Scene_Fight.
 * Both branches load it in single mode, which replaces the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr : SingleClass<SceneMgr>
{
    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="type"></param>
    public void ToScene(SceneType type)
    {
        string SceneName="Scene_"+type.ToString();
        if (type == SceneType.Fight)
        {
            SceneManager.LoadScene(SceneName);

        }
        else
        {
            SceneManager.LoadScene(SceneName);
        }
    }


}
