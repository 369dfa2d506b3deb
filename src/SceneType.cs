/// <summary>
/// Kinds of scene; SceneLoader names a scene for each except EDITOR.
/// </summary>
public enum SceneType
{
	LEVEL,
	MENU,
	OPENING,
	EDITOR
}
