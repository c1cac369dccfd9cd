/*
 * The test places a localized material texture behaviour on a material that has its own texture,
 * and fills the behaviour's per-language entries through reflection. It then checks the texture
 * after start, after a language change and after the object is destroyed. Textures builds those
 * entries as instances of the behaviour's non-public nested settings type.
 */
using System;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A localized texture gives the current language's texture; a localized material texture puts it on its material and gives the old one back when it goes.</summary>
public class LocalizedTextureTests : GameStart
{
    /// <summary>
    /// The two language textures are fields, so Textures and the assertions compare against the
    /// same instances with Assert.Same.
    /// </summary>
    readonly Texture english = new Texture2D(2, 2, TextureFormat.RGB24, false) { name = "sign_english" };
    readonly Texture german = new Texture2D(2, 2, TextureFormat.RGB24, false) { name = "sign_german" };

    [Fact]
    public void TheMaterialShowsTheChosenLanguagesTextureUntilTheObjectGoes()
    {
        Launch();
        RunToTitle();
        Texture original = new Texture2D(2, 2, TextureFormat.RGB24, false);
        Material material = new Material("Shader \"Standard\" {}") { mainTexture = original };
        LocalizedMeterialTextureBehaviour sign = Place<LocalizedMeterialTextureBehaviour>("Sign", s =>
        {
            Serialized(s, "_material", material);
            // _texturesPerLanguage is declared on LocalizedTextureBehaviour, so it is looked up on
            // that type rather than on the placed subclass.
            typeof(LocalizedTextureBehaviour).GetField("_texturesPerLanguage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(s, Textures(typeof(LocalizedTextureBehaviour)));
        });
        Host.Step();
        Assert.Same(english, material.mainTexture);

        Game.UserSettings.Language.CurrentValue = "german";
        // The Texture property gives the German texture immediately after the setting changes,
        // without stepping a frame.
        Assert.Same(german, sign.Texture);

        UnityEngine.Object.Destroy(sign.gameObject);
        Host.Step();
        // Destroying the sign puts the material's original texture back.
        Assert.Same(original, material.mainTexture);
    }

    Array Textures(Type owner)
    {
        // The nested settings type is non-public, so its entries are created through reflection in
        // an array of that exact element type.
        Type entry = owner.GetNestedType("LocalizedTextureBehaviourSettings", BindingFlags.NonPublic);
        Array entries = Array.CreateInstance(entry, 2);
        string[] languages = { "english", "german" };
        Texture[] textures = { english, german };
        for (int i = 0; i < 2; i++)
        {
            // The true argument lets Activator use a non-public constructor.
            object e = Activator.CreateInstance(entry, true);
            Serialized(e, "_language", languages[i]);
            Serialized(e, "_texture", textures[i]);
            // English goes in slot 0 and German in slot 1.
            entries.SetValue(e, i);
        }
        return entries;
    }
}
