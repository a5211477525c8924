/*
 * The game's scenes. The scene name is "Scene_" followed by the member name, e.g. Scene_Home.
 */

public enum SceneType
{
    Login,
    Home,
    Fight
}
