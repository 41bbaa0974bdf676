using UnityEngine;

// Change the text font on loading

[System.Serializable]
public class FontChange : MonoBehaviour {
	// skin with a font in the style named "text_small"
	public GUISkin mySkin;

	void Awake() {
		// Runs in Awake so the font is swapped before the first frame draws.
		guiText.font = mySkin.GetStyle ("text_small").font;
	}
}

[System.Serializable]
public class FontInfo {
	public string description = string.Empty;

	public Font font_normal;
	public Font font_small;
	public Font font_2nd_normal;
	public Font font_2nd_small;

	/// <summary>
	/// Layout sizes are whole numbers.
	/// </summary>
	public int gui_optimal_size_x;

	public int button_overflow;
}
