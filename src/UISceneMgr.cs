/*
 * Loads the root UI prefab for a scene type; only Login loads anything, the UIRootLogin resource,
 * and every other type does nothing.
 */
using UnityEngine;
using LorneLor.BlockPuzzel;

public class UISceneMgr : SingleClass<UISceneMgr>
{
    public void LoadScene(UISceneType type)
    {
        switch (type)
        {
            case UISceneType.Login:
                SingleClass<ResourceMgr>.Instance.LoadResource(ResourseType.UIRoot, "UIRootLogin", string.Empty);
                break;
            case UISceneType.Home:
                break;
            case UISceneType.Slect:
                break;
            case UISceneType.Fight:
                break;
            default:
                break;
        }
    }
}
