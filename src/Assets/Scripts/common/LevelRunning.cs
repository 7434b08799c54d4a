/// <summary>
/// The level being played (or about to be): set by the menus, read by the Loading scene and the level.
/// </summary>
public static class LevelRunning
{
    public static LevelBuilder.Scenes SceneID = LevelBuilder.Scenes.Scene1;
    public static string LevelID = "001";       //"001".."010", or "ty01" for the practice level
}
