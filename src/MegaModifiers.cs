using UnityEngine;
using System;

public enum MegaChannel { Red, Green, Blue, Alpha}
public enum MegaShapeEase { Linear, Sine }
public enum MegaBlendAnimMode { Replace, Additive}

public enum MegaAlter
{
	Offset,
	Scale,
	Both,
}

/// <summary>
/// These are bit flags meant to be combined with OR. All sets bits 0 to 14, so it also covers bits
/// above Selection (bit 7).
/// </summary>
public enum MegaModChannel
{
	None    = 0,
	Verts   = 1 << 0,
	UV      = 1 << 1,
	UV1     = 1 << 2,
	UV2     = 1 << 3,
	Normals = 1 << 4,
	Tris    = 1 << 5,
	Col     = 1 << 6,
	Selection = 1 << 7,
	/// <summary>
	/// For example, Verts | Normals equals 1 | 16, which is 17.
	/// </summary>
	All     = 0x7fff,
}

public enum MegaNormType {Normals, Vertices, Average}

#region CHANGE WEIGHT
public enum MegaPaintMode { Add, Subtract, Set, Multiply}
#endregion

#region FLOW CLASSES
public enum MegaHandleType { Position, Free}
#endregion

#region WORM
#region SUPPORT
public enum MegaInterpMethod
{
	None,
	Linear,
	Bez,
}

#region HOSE STUFF
/// <summary>
/// The types of cross-sections you can have running down the hose.
/// </summary>
public enum MegaHoseType
{
    Round,
    Rectangle,
    DSection,
}

/// <summary>
/// How to smooth vertices along the hose.
/// </summary>
public enum MegaHoseSmooth
{
    SMOOTHALL,
    SMOOTHNONE,
    SMOOTHSIDES,
    SMOOTHSEGS,
}
#endregion
#endregion
#endregion

#region TAPER
public enum MegaEffectAxis { X, Y, XY};
#endregion

#region UNITIL
public enum MegaAttractType { Attract, Repulse, Rotate}
public enum MegaMeltMat { Ice, Glass, Jelly, Plastic, Custom}
#endregion

#region MORPH
public enum MegaJobType { Modifier, FaceNormalCalc, VertexNormalCalc, FaceTangentCalc, VertexTangentCalc }
#endregion

#region BEND 
public enum MegaAxis
{
	X,
	Y,
	Z,
}
#endregion

#region LATTICE
/// <summary>
/// None is the last value (7), so a default of zero means X, not None.
/// </summary>
public enum MegaAffect { X, Y, Z, XY, XZ, YZ, XYZ,None}
public enum MegaFallOff { Gauss, Linear, Point}
#endregion

#region SURFACE DEFORM
/// <summary>
/// Old is the first value, so a field left at its default uses Old.
/// </summary>
public enum MegaDeformType 
{ 
	Old,
	RayCast, 
	NearPoint,
}
#endregion

#region MELT
public enum MegaIntegrator { Euler, Verlet, VerletTimeCorrected, MidPoint }
#endregion

#region MORPH
public enum MegaMorphAnimType { Bezier, Hermite}
#endregion

#region SKIN

public enum MegaRubberType
{
	Custom,
	SoftRubber,
	HardRubber,
	Jelly,
	SoftLatex,
}

#endregion

#region LINK
public enum MegaLinkSrc
{
	Position,
	LocalPosition,
	Rotation,
	LocalRotation,
	Scale,
	DotRotation,
	Angle,
	RotationXY,
	RotationXZ,
	RotationYZ,
}
#endregion
/// <summary>
/// A struct, so copies of it share the mod and go references but not bbox or Offset.
/// </summary>
public struct MegaModContext
{
	public MegaBox3	bbox;
	public Vector3  Offset;
	public MegaModifiers mod;
	public GameObject go;
}

/// <summary>
/// Serializable enums store the underlying number, so adding values in the middle changes what
/// saved data means.
/// </summary>
[System.Serializable]
public enum MegaCacheData
{
	Mesh,
	File,
	Image,
}
#region Caching
/// <summary>
/// Defines the behaviour to use when the cache has less frames than the sequence length.
/// </summary>
[System.Serializable]
public enum MegaCacheRepeatMode
{
	/// <summary>
	/// When the cache reaches the last frame it will loop to the first frame again.
	/// </summary>
	Loop,
	/// <summary>
	/// When the cache reaches th last frame it will stay on the last frame.
	/// </summary>
	Clamp,
	/// <summary>
	/// When the cache reaches the last frame it will reverse direction and go backwards.
	/// </summary>
	PingPong,
}
#endregion
#region Taper
public enum MegaVolumeType
{
	Box,
	Sphere,
}

public enum MegaAnimType { Lin, Cos, ZigZag, Sin}
#endregion
#region Shapes
public enum MeshShapeType
{
	Fill,
	Tube,
	Box,
	Ribbon,
}
#endregion

#region PATH
/// <summary>
/// Same three modes as MegaCacheRepeatMode, but the two enums are separate types.
/// </summary>
public enum MegaRepeatMode
{
	Loop,
	Clamp,
	PingPong,
}
#endregion
