/*
 * Draws GUI lines at any angle by rotating the GUI matrix around the start point and drawing a
 * horizontal rectangle as long as the line. Colour lines stretch one cached 1x1 texture across
 * that rectangle, and the texture is rebuilt only when the colour changes. Texture lines instead
 * tile the texture inside a group clipped to the rectangle. Each draw reverses its rotation
 * afterwards so later GUI calls are unaffected. All of these calls use Unity's immediate-mode GUI,
 * so they have to run during GUI drawing such as OnGUI.
 */
using UnityEngine;

public static class GuiHelper  {
	
	/// <summary>
	/// Shared by every colour draw, so alternating between two colours rebuilds the texture on
	/// every call.
	/// </summary>
	static Texture2D _coloredLineTexture;
	static Color _coloredLineColor;
	
	public static void DrawLine( Vector2 lineStart, Vector2 lineEnd, Color color ) {
        DrawLine(lineStart, lineEnd, color, 1);
	}

    public static void DrawLine(Vector2 lineStart, Vector2 lineEnd, Color color, int thickness)
    {
        if (_coloredLineTexture == null || _coloredLineColor != color)
        {
            _coloredLineColor = color;
            Object.Destroy(_coloredLineTexture);
            _coloredLineTexture = new Texture2D(1, 1);
            _coloredLineTexture.SetPixel(0, 0, _coloredLineColor);
            _coloredLineTexture.wrapMode = TextureWrapMode.Repeat;
            _coloredLineTexture.Apply();
        }

        DrawLineStretched(lineStart, lineEnd, _coloredLineTexture, thickness);
    }
	
	/// <summary>
	/// The pivot rotation must be undone with the negated angle after drawing, or every later GUI
	/// element would be drawn rotated too.
	/// </summary>
	public static void DrawLineStretched( Vector2 lineStart, Vector2 lineEnd,Texture2D texture, int thickness ) {
        // offload args
        Vector2 dir = lineEnd - lineStart;

        // compute rotations
        float rotation = 57.29578f * Mathf.Atan(dir.y / dir.x);
        // Atan only covers -90 to 90 degrees, so leftward lines add 180: direction (-10, 10) gives
        // atan(-1) = -45, then 135 degrees. The 57.29578 factor converts radians to degrees.
        if (dir.x < 0)
        {
            rotation += 180;
        }

        if (thickness < 1)
        {
            thickness = 1;
        }

        // thickness / 2 is integer division, so thickness 3 gives an offset of 1 and the band
        // spans y-1 to y+2 around the line.
        int verticalOffset = (int)Mathf.Ceil(thickness / 2);

        // set the pivot point
        GUIUtility.RotateAroundPivot(rotation, lineStart);

        // draw line
        GUI.DrawTexture(new Rect(lineStart.x, lineStart.y - verticalOffset, dir.magnitude, thickness), texture);

        // restore matrix
        GUIUtility.RotateAroundPivot(-rotation, lineStart);
	}
	
	public static void DrawLine( Vector2 lineStart, Vector2 lineEnd, Texture2D texture )
	{
        DrawLine(lineStart, lineEnd, texture, 1);
	}

    public static void DrawLine(Vector2 lineStart, Vector2 lineEnd, Texture2D texture, int thickness)
    {
        // offload args
        Vector2 dir = lineEnd - lineStart;

        // compute rotations
        float rotation = 57.29578f * Mathf.Atan(dir.y / dir.x);
        if (dir.x < 0)
        {
            rotation += 180;
        }

        if (thickness < 1)
        {
            thickness = 1;
        }

        int verticalOffset = (int)Mathf.Ceil(thickness / 2);

        Rect lineRect = new Rect(lineStart.x, lineStart.y - verticalOffset, Vector2.Distance(lineStart, lineEnd), thickness);

        // set the pivot point
        GUIUtility.RotateAroundPivot(rotation, lineStart);

        // Inside the group, coordinates start at the rectangle's corner and anything past its
        // edges is clipped.
        GUI.BeginGroup(lineRect);
        {
            int width = Mathf.RoundToInt(lineRect.width);
            int height = Mathf.RoundToInt(lineRect.height);

            // Tiles are drawn at the texture's native size. For example, a 100-pixel line with a
            // 32-pixel-wide texture gets tiles at x = 0, 32, 64 and 96, and the last one is
            // clipped to 4 pixels.
            for (int y = 0; y < height; y += texture.height)
            {
                for (int x = 0; x < width; x += texture.width)
                {
                    GUI.DrawTexture(new Rect(x, y, texture.width, texture.height), texture);
                }
            }
        }
        GUI.EndGroup();

        // restore
        GUIUtility.RotateAroundPivot(-rotation, lineStart);
    }
}
