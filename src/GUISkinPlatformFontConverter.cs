/*
 * Unity component that hands each GUISkin in skinsToConvert to ConvertSkin when it starts.
 * ConvertSkin tests the fonts of the custom styles and seven built-in styles and branches on
 * desktop or handheld device type. ScaleFonts multiplies the font size of those same styles by one
 * factor.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUISkinPlatformFontConverter : MonoBehaviour {
    public  bool                 autoConvertSkins;
    public  List<GUISkin>        skinsToConvert;

    void Start() {
        // An empty list does nothing.
        foreach(GUISkin skin in this.skinsToConvert) {
            this.ConvertSkin(skin);
        }
    }

    public void ConvertSkin(GUISkin skin) {

        for (int i = 0; i < skin.customStyles.Length; i++) {
            if (skin.customStyles[i].font != null) {
            }
        }

        if (skin.box.font                  != null) {
        }

        if (skin.button.font               != null) {
        }

        if (skin.toggle.font               != null) {
        }

        if (skin.label.font                != null) {
        }

        if (skin.textField.font            != null) {
        }

        if (skin.textArea.font             != null) {
        }

        if (skin.window.font               != null) {
        }

        if (SystemInfo.deviceType == DeviceType.Desktop) {

        }
        else if (SystemInfo.deviceType == DeviceType.Handheld) {

        }
        
    }

    /// <summary>
    /// Scales in place, so repeated calls compound on the skin's current sizes.
    /// </summary>
    void ScaleFonts(GUISkin skin, float scale) {
        // Casting truncates: 13 at scale 1.5 gives 19, and a size of 0 stays 0.
        skin.box.fontSize                 = (int)(skin.box.fontSize                 * scale);
        skin.button.fontSize              = (int)(skin.button.fontSize              * scale);
        skin.toggle.fontSize              = (int)(skin.toggle.fontSize              * scale);
        skin.label.fontSize               = (int)(skin.label.fontSize               * scale);
        skin.textField.fontSize           = (int)(skin.textField.fontSize           * scale);
        skin.textArea.fontSize            = (int)(skin.textArea.fontSize            * scale);
        skin.window.fontSize              = (int)(skin.window.fontSize              * scale);

        for (int i = 0; i < skin.customStyles.Length; i++) {
            skin.customStyles[i].fontSize = (int)(skin.customStyles[i].fontSize * scale);
        }
    }
}
