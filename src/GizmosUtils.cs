using UnityEngine;

public static class GizmosUtils
{
	public static void DrawText (GUISkin guiSkin, string text, Vector3 position, Color? color = null, int fontSize = 0, float yOffset = 0)
    {
#if UNITY_EDITOR
		var prevColor = GUI.color;
		if (color.HasValue) GUI.color = color.Value;
		var screenPos = Camera.current.WorldToScreenPoint(position);
		screenPos.y = Camera.current.pixelHeight - screenPos.y;
		var guiPos = new Vector2(screenPos.x, screenPos.y);
		
		if (guiSkin != null) {
			GUI.skin = guiSkin;
		}
		
		var tempFontSize = GUI.skin.label.fontSize;
		if (fontSize != 0) {
			GUI.skin.label.fontSize = fontSize;
		}
		
		var labelSize = GUI.skin.label.CalcSize(new GUIContent(text));
		var offset = -labelSize * 0.5f;
		offset.y += yOffset;
		GUI.Label(new Rect(guiPos + offset, labelSize), text);
		
		if (fontSize != 0) {
			GUI.skin.label.fontSize = tempFontSize;
		}
		GUI.color = prevColor;
#endif
	}
}
