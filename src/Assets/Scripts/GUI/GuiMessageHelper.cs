/*
 * Forwards the lines and timings to GlobalManager's GUIController; if none is bound, the message
 * is silently dropped.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗中在屏幕中央显示提示信息（交给 GUIController 显示、闪烁）。
/// </summary>
public static class GuiMessageHelper
{
	public static void GUIMessage(List<string> message, float duration, float fade)
	{
		GUIController guiController = GlobalManager.guiControllerScript;
		if (guiController != null)
		{
			guiController.GUIMessage(message, duration, fade);
		}
	}
}
