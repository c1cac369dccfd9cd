using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Manifest-driven asset bundles; the caching downloader picks the preferred variant, loads a bundle once for a dependent bundle and direct requests, and unloads it when its last reference, the dependent's, goes.</summary>
public class AssetBundleDownloaderTests : TestScene
{
    [Fact]
    public void ThePreferredVariantLoadsOnceWithItsDependencyAndUnloadsWithTheLastReference()
    {
        string folder = Path.Combine(Host.PersistentDataPath, "bundles");
        Directory.CreateDirectory(folder);
        // The file contents are placeholders. The bundles' assets come from the
        // RegisterAssetBundle calls below, matched by file name.
        foreach (string file in new[] { "bundles", "ui.hd", "ui.sd", "level" }) File.WriteAllText(Path.Combine(folder, file), file);
        Texture2D hdLogo = new Texture2D(2, 2, TextureFormat.ARGB32, false) { name = "logo" };
        Texture2D sdLogo = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "logo" };
        // The manifest makes level depend on ui.sd and lists ui.hd and ui.sd as variants of one
        // bundle.
        Host.RegisterAssetBundle("bundles", Host.AssetBundleManifest(new Dictionary<string, string[]> { { "level", new[] { "ui.sd" } } }, "ui.hd", "ui.sd"));
        Host.RegisterAssetBundle("ui.hd", hdLogo);
        Host.RegisterAssetBundle("ui.sd", sdLogo);
        Place<UpdateActionPump>("Updates");
        // hd comes first in Variants, so a request for ui.sd is served by ui.hd.
        CachingAssetBundleDownloader downloader = new CachingAssetBundleDownloader(Path.Combine(folder, "bundles"), true) { Variants = new[] { "hd", "sd" } };
        List<AssetBundle> ui = new List<AssetBundle>();
        List<string> levels = new List<string>();

        downloader.LoadFromFile(Path.Combine(folder, "level"), (ok, bundle) => levels.Add(ok ? bundle.name : null));
        downloader.LoadFromFile(Path.Combine(folder, "ui.sd"), (ok, bundle) => ui.Add(bundle));
        Host.Step(10);
        downloader.LoadFromFile(Path.Combine(folder, "ui.sd"), (ok, bundle) => ui.Add(bundle));
        Host.Step(10);

        Assert.Equal(new[] { "level" }, levels);
        Assert.Equal(2, ui.Count);
        // Both direct requests get the same bundle object, because it is loaded only once.
        Assert.Same(ui[0], ui[1]);
        Assert.Same(hdLogo, ui[0].LoadAsset("logo", typeof(Texture2D)));

        // Three references are held: the two direct requests and level's dependency. Dropping the
        // two direct ones keeps the bundle loaded.
        downloader.Unload(Path.Combine(folder, "ui.sd"));
        downloader.Unload(Path.Combine(folder, "ui.sd"));
        Assert.NotNull(ui[0].LoadAsset("logo", typeof(Texture2D)));
        downloader.Unload(Path.Combine(folder, "level"));
        // Unity's == reports a destroyed object as null, so this shows the texture went with the
        // last reference.
        Assert.True(hdLogo == null);
    }

    [Fact]
    public void ABundleThatFailsToLoadDoesNotHoldUpTheNextRequest()
    {
        string folder = Path.Combine(Host.PersistentDataPath, "bundles");
        Directory.CreateDirectory(folder);
        foreach (string file in new[] { "bundles", "level" }) File.WriteAllText(Path.Combine(folder, file), file);
        Host.RegisterAssetBundle("bundles", Host.AssetBundleManifest(new Dictionary<string, string[]>()));
        Place<UpdateActionPump>("Updates");
        CachingAssetBundleDownloader downloader = new CachingAssetBundleDownloader(Path.Combine(folder, "bundles"), true);
        List<bool> results = new List<bool>();

        // The missing file fails, yet the next request still completes, and the results come back
        // in request order.
        downloader.LoadFromFile(Path.Combine(folder, "missing"), (ok, bundle) => results.Add(ok));
        downloader.LoadFromFile(Path.Combine(folder, "level"), (ok, bundle) => results.Add(ok));
        Host.Step(10);

        Assert.Equal(new[] { false, true }, results);
    }
}
