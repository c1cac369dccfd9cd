/// <summary>
/// Enumerations for the relief terrain tool covering menu and texture-item categories, settings
/// sections, fog types, colour channels and shader detail levels. Each is a plain ordinal enum, so
/// member order sets its integer value.
/// </summary>
public enum ReliefTerrainMenuItems { Details, Control, CombinedTextures, GeneralSettings }
public enum ReliefTerrainDerivedTexturesItems { Atlasing, Heightmaps, Bumpmaps, Globalnormal }
public enum ReliefTerrainControlTexturesItems { Compose, Acquire, Controlmaps }
public enum ReliefTerrainSettingsItems { MainSettings, UVblend, GlobalColor, GlobalNormal, Superdetail, POMSettings, VerticalTex, Snow, Water, Reflections }
public enum RTPFogType { Exponential, Exp2, Linear, None }

public enum RTPColorChannels { R, G, B, A }
public enum TerrainShaderLod { POM, PM, SIMPLE, CLASSIC }
public enum RTPLodLevel { POM_SoftShadows, POM_HardShadows, POM_NoShadows, PM, SIMPLE }
