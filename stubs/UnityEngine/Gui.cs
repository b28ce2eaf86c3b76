// Stand-in of the Unity engine (not the engine): immediate-mode GUI that renders nothing and records each draw,
// plus textures, audio, materials, particles and animation as plain values; written from what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine {

public enum ScaleMode { StretchToFill, ScaleToFit }
public enum TextureWrapMode { Repeat }

public class GUISkin : Object { }

public class Texture : Object {
	public int width = 64, height = 64;
	public TextureWrapMode wrapMode;
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
	public void SetPixel(int x, int y, Color color) { }
	public void Apply() { }
}

// One recorded GUI call: kind is texture, label, box, button or textfield; text is the string or the texture's name;
// rect is where it shows on screen, cut to the open group's area as the engine clips it.
public class GuiDraw {
	public string kind, text;
	public Rect rect;
	public bool enabled;
	public Color color;
	public float angle;
	public override string ToString() {
		return kind + " \"" + text + "\" " + rect + (enabled ? "" : " disabled") + (color.a < 1 ? " faded" : "") + (angle != 0 ? " rotated " + angle.ToString("0") : "");
	}
}

public static class GUI {
	public static GUISkin skin;
	public static Color color = Color.white, contentColor = Color.white;
	public static bool enabled = true;
	internal static Vector2 groupOffset;
	internal static float angle;
	// Each open group: the offset before it and its area on screen, which cuts what is drawn inside it.
	internal static Stack<KeyValuePair<Vector2, Rect>> groups = new Stack<KeyValuePair<Vector2, Rect>>();

	static GuiDraw Draw(string kind, Rect r, string text) {
		var d = new GuiDraw { kind = kind, text = text, enabled = enabled, color = color, angle = angle,
			rect = Cut(new Rect(r.x + groupOffset.x, r.y + groupOffset.y, r.width, r.height)) };
		Host.draws.Add(d);
		return d;
	}
	static Rect Cut(Rect r) {
		if (groups.Count == 0) return r;
		Rect a = groups.Peek().Value;
		float x = System.Math.Max(r.x, a.x), y = System.Math.Max(r.y, a.y);
		return new Rect(x, y, System.Math.Max(0, System.Math.Min(r.x + r.width, a.x + a.width) - x),
			System.Math.Max(0, System.Math.Min(r.y + r.height, a.y + a.height) - y));
	}
	static bool Hit(GuiDraw d, Vector2 point) { return enabled && d.rect.Contains(point); }

	public static void Label(Rect position, string text) { Draw("label", position, text); }
	public static void Box(Rect position, string text) { Draw("box", position, text); }
	public static void DrawTexture(Rect position, Texture image) { Draw("texture", position, image == null ? null : image.name); }
	public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
	public static bool Button(Rect position, string text) {
		return Hit(Draw("button", position, text), Host.MouseGuiPoint) && Input.GetMouseButtonDown(0);
	}
	public static string TextField(Rect position, string text) {
		GuiDraw d = Draw("textfield", position, text);
		if (Host.typedText != null && Hit(d, Host.focusPoint)) { d.text = Host.typedText; return Host.typedText; }
		return text;
	}
	public static string TextField(Rect position, string text, int maxLength) {
		string typed = TextField(position, text);
		return typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
	}
	public static void BeginGroup(Rect position) {
		groups.Push(new KeyValuePair<Vector2, Rect>(groupOffset, Cut(new Rect(position.x + groupOffset.x, position.y + groupOffset.y, position.width, position.height))));
		groupOffset += new Vector2(position.x, position.y);
	}
	public static void EndGroup() { groupOffset = groups.Pop().Key; }
}

public static class GUIUtility {
	// The pivot is not kept: draws record the angle they were drawn at.
	public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.angle += angle; }
}

public class AudioClip : Object { }

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool isPlaying, mute;
	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }
}

public class Shader : Object { }

public class Material : Object {
	public Color color = Color.white;
	public Shader shader;
	public Material(Shader shader) { this.shader = shader; }
	public Material(Material source) { name = source.name; color = source.color; shader = source.shader; }
}

public class Renderer : Component {
	public Material material;
}

public class ParticleEmitter : Component {
	public bool emit = true;
}

// Play() sends the events that the clip asset would hold (set by the host) to the object.
public class Animation : Behaviour {
	public List<string> clipEvents = new List<string>();
	public bool isPlaying;
	public void Play() {
		isPlaying = true;
		foreach (string e in clipEvents) gameObject.SendMessage(e, null);
	}
}
}
