/*
 * A root object that persists across scenes. In Awake it creates each manager prefab listed in the
 * inspector as its own child. In Start it binds reward data and loads the fight configuration.
 * Children of a DontDestroyOnLoad object also persist, so the spawned managers survive scene
 * changes.
 */
using UnityEngine;

/// <summary>
/// Feature: GameManager
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance = null;

    [System.Serializable]
    public class PlatformDescriptor
    {
        public GameObject[] managers;
    }

    public PlatformDescriptor common;

    /// <summary>
    /// Lister --初始化各个管理器
    /// </summary>
    /// <param name="managers"></param>
    void InitManagers(GameObject[] managers)
    {
        // Null entries are logged and skipped. A prefab whose name already matches an active
        // object is not spawned again, so a second GameManager in a later scene does not duplicate
        // managers.
        foreach (GameObject manager in managers)
        {
            // 检查预置体是否存在
            if (manager)
            {
                // 物体已存在则跳过初始化
                if (GameObject.Find(manager.name)) { Debug.LogWarning("Skipping manager, already instantiated: " + manager.name); continue; }

                // 初始化管理器
                GameObject gm = Instantiate(manager);
                // Renaming removes the "(Clone)" suffix, so the name matches the prefab and the
                // GameObject.Find check above recognises this instance later.
                gm.name = manager.name;
                gm.transform.parent = transform;
            }
            else
            {
                Debug.LogError("Manager prefab is null");
            }
        }
    }

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
        InitManagers(common.managers);
    }

    private void Start()
    {
        RewardData.instance.BindData();
        RewardData.instance.BindStarRewardData();
        RewardData.instance.BindUnlockGK();
        FightBase.LoadJson();
    }
}
