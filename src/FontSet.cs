/*
 * Picks one FontInfo entry for the current screen width and pushes its fonts and button overflow
 * into a GUISkin. SetGuiFonts first chooses the entry, then assigns fonts to the skin and its
 * custom styles. It then sizes the button and horizontal slider overflow and the slider thumb
 * padding. It changes the skin in place, so every later GUI call using that skin picks up the
 * changes.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class FontSet : MonoBehaviour {
	public FontInfo[] fonts;

	public FontSet() {
	}

	public virtual void SetGuiFonts(GUISkin _skin) {
		int ix = 0, best_font_size_ix = 0;

		// Start from the entry with the smallest gui_optimal_size_x, so something is chosen even
		// when no entry fits. At least one entry is needed, since fonts[0] is read.
		for (ix = 1; ix < fonts.Length; ix++)
			if (fonts[ix].gui_optimal_size_x < fonts[best_font_size_ix].gui_optimal_size_x)
				best_font_size_ix = ix;

		// Move to the largest entry that still fits the maximum GUI width. For example, with sizes
		// 320, 480 and 640 and a maximum of 500, this picks 480.
		for (ix = 0; ix < fonts.Length; ix++)
			if (PlatformUtils.GetGuiMaxSizeX() >= fonts[ix].gui_optimal_size_x &&
				fonts[ix].gui_optimal_size_x > fonts[best_font_size_ix].gui_optimal_size_x)
				best_font_size_ix = ix;

		_skin.font = fonts[best_font_size_ix].font_normal;

		// Custom styles are matched by name substring in this order. Every style matching neither
		// text pattern, button styles included, gets font_small.
		for (ix = 0; ix < _skin.customStyles.Length; ix++)
			if (_skin.customStyles[ix].name.IndexOf("text_small_2") != -1)
				_skin.customStyles[ix].font = fonts[best_font_size_ix].font_2nd_small;
			else if (_skin.customStyles[ix].name.IndexOf("text_2") != -1)
				_skin.customStyles[ix].font = fonts[best_font_size_ix].font_2nd_normal;
			else
				_skin.customStyles[ix].font = fonts[best_font_size_ix].font_small;

		GUIStyle style = _skin.GetStyle("button");
		float button_overflow = fonts[best_font_size_ix].button_overflow;

		style.overflow.left = (int)button_overflow;
		style.overflow.right = (int)button_overflow;
		style.overflow.top = (int)button_overflow;
		style.overflow.bottom = (int)button_overflow;

		style = _skin.GetStyle("horizontalslider");
		// Doubling happens before truncation, so an overflow of 2.5 gives 5 rather than 4.
		style.overflow.top = (int)(button_overflow * 2);
		style.overflow.bottom = (int)(button_overflow * 2);

		style = _skin.GetStyle("horizontalsliderthumb");

		// The thumb is scaled from the width a 320-wide GUI rect maps to. At 640 the scale is
		// 1.25, giving padding 16 and overflow 12 after truncation.
		float slider_thumb_scale = PlatformUtils.GuiRect(0, 0, 320, 480).width / 512.0f;

		style.padding.left = (int)(13 * slider_thumb_scale);
		style.padding.right = (int)(13 * slider_thumb_scale);
		style.overflow.top = (int)(10 * slider_thumb_scale);
		style.overflow.bottom = (int)(10 * slider_thumb_scale);

		for (ix = 0; ix < _skin.customStyles.Length; ix++)
			if (_skin.customStyles[ix].name.IndexOf("button") != -1)	{
				_skin.customStyles[ix].overflow.left = (int)button_overflow;
				_skin.customStyles[ix].overflow.right = (int)button_overflow;
				_skin.customStyles[ix].overflow.top = (int)button_overflow;
				_skin.customStyles[ix].overflow.bottom = (int)button_overflow;
			}
	}

}
