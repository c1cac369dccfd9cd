/*
 * Each test points a path setting at files it writes or ships, loads them, and checks both the
 * completion callbacks and the resulting objects. The text loads finish without any stepped frame,
 * while the audio and bundle loads are checked only after Host.Step. Application.DataFolder is
 * reset in finally so later tests do not inherit it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A text resource loads through its strategies, and a local multi-part asset bundle loads through the asset bundle manager.</summary>
public class ResourceLoadingTests : TestScene
{
    [Fact]
    public void ATextResourceLoadsFromResourcesAndAMissingOneFails()
    {
        Host.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        List<bool> results = new List<bool>();
        TextResource settings = new TextResource("DefaultSettings.txt", new IResourceLoadStrategy[] { new UnityResourceLoadStrategy() });
        settings.Load((resource, success) => results.Add(success));
        TextResource missing = new TextResource("Missing.txt", new IResourceLoadStrategy[] { new UnityResourceLoadStrategy() });
        missing.Load((resource, success) => results.Add(success));

        // No frame is stepped, so both callbacks have run by the time Load returns, and they
        // report in call order: true, then false.
        Assert.Equal(new[] { true, false }, results);
        Assert.Equal(File.ReadAllText(Path.Combine(Host.ResourcesFolder, "DefaultSettings.json")), settings.Text);
        Assert.False(missing.IsLoaded);
    }

    [Fact]
    public void AVoiceLineLoadsThroughTheWWWStrategy()
    {
        Application.DataFolder = Path.Combine(Host.PersistentDataPath, "App", "Data");
        try
        {
            Directory.CreateDirectory(Path.Combine(Host.PersistentDataPath, "Documents"));
            // The voice line is written under Documents in the persistent data path, while the
            // data folder points at App/Data within that same path.
            File.WriteAllBytes(Path.Combine(Host.PersistentDataPath, "Documents", "A12_01.wav"), new byte[44]);
            Place<UpdateActionPump>("Updates");
            List<bool> results = new List<bool>();
            AudioResource line = new AudioResource("A12_01.wav", new IResourceLoadStrategy[] { new WWWResourceLoadStrategy() });
            line.Load((resource, success) => results.Add(success));
            Host.Step(2);

            Assert.Equal(new[] { true }, results);
            // The loaded clip is named after the file without its extension.
            Assert.Equal("A12_01", line.Audio.name);
        }
        finally { Application.DataFolder = null; }
    }

    [Fact]
    public void ALocalBundleLoadsAllItsPartsAndOneWithAMissingPartFails()
    {
        string storage = Path.Combine(Host.PersistentDataPath, "bundles");
        Directory.CreateDirectory(storage);
        File.WriteAllText(Path.Combine(storage, "levels_0.unity3d"), "part 0");
        File.WriteAllText(Path.Combine(storage, "levels_1.unity3d"), "part 1");
        File.WriteAllText(Path.Combine(storage, "props_0.unity3d"), "part 0");
        AssetBundleManager manager = Place<AssetBundleManager>("AssetBundles", m => m.assetBundleStoragePath = storage);
        Dictionary<string, bool> loaded = new Dictionary<string, bool>();
        // Dictionary.Add throws on a repeated key, so a bundle that reported twice would fail the
        // test.
        manager.onAssetBundleLoadedEvent += (sender, e) => loaded.Add(e.AssetBundleName, e.Succes);

        manager.LoadFromCacheOrDownload("levels", 1, 2);
        manager.LoadFromCacheOrDownload("props", 1, 2);
        Host.Step(3);

        Assert.True(loaded["levels"]);
        Assert.True(manager.IsAssetBundleLoaded("levels"));
        // props has only its _0 file on disk while levels has both _0 and _1, and only props
        // fails.
        Assert.False(loaded["props"]);
        Assert.False(manager.IsAssetBundleLoaded("props"));
        Assert.Single(errors);
    }
}
