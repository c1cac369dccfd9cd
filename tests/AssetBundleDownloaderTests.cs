/*
 * Each test writes a bundles folder with one file per name, registers with the Host what each file
 * loads as (the file named "bundles" holds the manifest), then drives a
 * CachingAssetBundleDownloader built on that manifest path. Load callbacks are collected into
 * lists and checked only after Host.Step has run ten frames. The tests cover variant choice, one
 * shared bundle object across requests, reference-counted unloading and a failed load followed by
 * a good one.
 */
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Manifest-driven asset bundles; the caching downloader picks the preferred variant, also for a direct request, loads a bundle once for a dependent bundle and direct requests, and unloads a bundle, also one loaded before its dependent, when its last reference goes.</summary>
public class AssetBundleDownloaderTests : TestScene
{
    [Fact]
    public void ThePreferredVariantLoadsOnceWithItsDependencyAndUnloadsWithTheLastReference()
    {
        string folder = Bundles("bundles", "ui.hd", "ui.sd", "level");
        Texture2D hdLogo = new Texture2D(2, 2, TextureFormat.ARGB32, false) { name = "logo" };
        Texture2D sdLogo = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "logo" };
        // Level depends on ui.sd, and ui.hd and ui.sd are passed as variants; with Variants
        // ordered hd then sd, every request for ui.sd is expected to yield the hd texture.
        Host.RegisterAssetBundle("bundles", Host.AssetBundleManifest(new Dictionary<string, string[]> { { "level", new[] { "ui.sd" } } }, "ui.hd", "ui.sd"));
        Host.RegisterAssetBundle("ui.hd", hdLogo);
        Host.RegisterAssetBundle("ui.sd", sdLogo);
        Place<UpdateActionPump>("Updates");
        CachingAssetBundleDownloader downloader = new CachingAssetBundleDownloader(Path.Combine(folder, "bundles"), true) { Variants = new[] { "hd", "sd" } };
        List<AssetBundle> ui = new List<AssetBundle>();
        List<string> levels = new List<string>();

        downloader.LoadFromFile(Path.Combine(folder, "level"), (ok, bundle) => levels.Add(ok ? bundle.name : null));
        downloader.LoadFromFile(Path.Combine(folder, "ui.sd"), (ok, bundle) => ui.Add(bundle));
        // Ten frames give the two queued loads time to call back before the second request is
        // made.
        Host.Step(10);
        // A request for a bundle already loaded must return the very same object, which
        // Assert.Same checks below.
        downloader.LoadFromFile(Path.Combine(folder, "ui.sd"), (ok, bundle) => ui.Add(bundle));
        Host.Step(10);

        Assert.Equal(new[] { "level" }, levels);
        Assert.Equal(2, ui.Count);
        Assert.Same(ui[0], ui[1]);
        Assert.Same(hdLogo, ui[0].LoadAsset("logo", typeof(Texture2D)));

        // Three holders of the ui bundle: level's dependency and two direct requests. Two Unloads
        // of ui.sd leave level's, so the logo still loads; unloading level drops the last one and
        // the texture is destroyed, which Unity's overloaded == reports as null.
        downloader.Unload(Path.Combine(folder, "ui.sd"));
        downloader.Unload(Path.Combine(folder, "ui.sd"));
        Assert.NotNull(ui[0].LoadAsset("logo", typeof(Texture2D)));
        downloader.Unload(Path.Combine(folder, "level"));
        Assert.True(hdLogo == null);
    }

    [Fact]
    public void ADirectRequestLoadsThePreferredVariant()
    {
        string folder = Bundles("bundles", "ui.hd", "ui.sd");
        Texture2D hdLogo = new Texture2D(2, 2, TextureFormat.ARGB32, false) { name = "logo" };
        Host.RegisterAssetBundle("bundles", Host.AssetBundleManifest(new Dictionary<string, string[]>(), "ui.hd", "ui.sd"));
        Host.RegisterAssetBundle("ui.hd", hdLogo);
        Host.RegisterAssetBundle("ui.sd", new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "logo" });
        Place<UpdateActionPump>("Updates");
        CachingAssetBundleDownloader downloader = new CachingAssetBundleDownloader(Path.Combine(folder, "bundles"), true) { Variants = new[] { "hd", "sd" } };
        List<AssetBundle> ui = new List<AssetBundle>();

        // With no dependency in play, a direct request alone must still pick hd over the named sd
        // file.
        downloader.LoadFromFile(Path.Combine(folder, "ui.sd"), (ok, bundle) => ui.Add(bundle));
        Host.Step(10);

        Assert.Same(hdLogo, ui[0].LoadAsset("logo", typeof(Texture2D)));
    }

    [Fact]
    public void ADependencyLoadedBeforeItsDependentGoesWithItsLastReference()
    {
        string folder = Bundles("bundles", "shared", "props", "level");
        Texture2D stone = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "stone" };
        Host.RegisterAssetBundle("bundles", Host.AssetBundleManifest(new Dictionary<string, string[]> { { "level", new[] { "shared", "props" } } }));
        Host.RegisterAssetBundle("shared", stone);
        Host.RegisterAssetBundle("props");
        Host.RegisterAssetBundle("level");
        Place<UpdateActionPump>("Updates");
        CachingAssetBundleDownloader downloader = new CachingAssetBundleDownloader(Path.Combine(folder, "bundles"), true);

        // Shared is loaded on its own first and then again as level's dependency, so unloading
        // level must leave it until its own Unload.
        downloader.LoadFromFile(Path.Combine(folder, "shared"), (ok, bundle) => { });
        Host.Step(10);
        downloader.LoadFromFile(Path.Combine(folder, "level"), (ok, bundle) => { });
        Host.Step(10);
        downloader.Unload(Path.Combine(folder, "level"));
        Assert.False(stone == null);
        downloader.Unload(Path.Combine(folder, "shared"));

        Assert.True(stone == null);
    }

    [Fact]
    public void ABundleThatFailsToLoadDoesNotHoldUpTheNextRequest()
    {
        string folder = Bundles("bundles", "level");
        Host.RegisterAssetBundle("bundles", Host.AssetBundleManifest(new Dictionary<string, string[]>()));
        Place<UpdateActionPump>("Updates");
        CachingAssetBundleDownloader downloader = new CachingAssetBundleDownloader(Path.Combine(folder, "bundles"), true);
        List<bool> results = new List<bool>();

        // No file named "missing" exists in the folder; the results are expected in request order,
        // false then true.
        downloader.LoadFromFile(Path.Combine(folder, "missing"), (ok, bundle) => results.Add(ok));
        downloader.LoadFromFile(Path.Combine(folder, "level"), (ok, bundle) => results.Add(ok));
        Host.Step(10);

        Assert.Equal(new[] { false, true }, results);
    }

    /// <summary>The bundles folder under the save folder, holding a file for each name.</summary>
    static string Bundles(params string[] files)
    {
        // CreateDirectory does nothing when the folder already exists; each file's text is just
        // its own name.
        string folder = Path.Combine(Host.PersistentDataPath, "bundles");
        Directory.CreateDirectory(folder);
        foreach (string file in files) File.WriteAllText(Path.Combine(folder, file), file);
        return folder;
    }
}
