/// <summary>
/// Three directions given to RoleListener callbacks; Left is the zero default.
/// </summary>
public enum Size {
	Left,
	Right,
	Up
}
