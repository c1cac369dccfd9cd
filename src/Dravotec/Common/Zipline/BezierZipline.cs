/*
 * Builds a cubic Bezier zipline between two points, with each inner control point lowered by a
 * tension value. Callers pass a normalized t, which GetFraction remaps into the start–end fraction
 * window before position and tangent are sampled; GetStartEndPosition alone samples the raw curve.
 */
using UnityEngine;
using System;

namespace Dravotec.Common.Zipline
{

	public class BezierZipline : IZipline
	{
		BezierCurve _curve;
		float _startFraction;
		float _endFraction;

		public BezierZipline(IZiplinePoint start, IZiplinePoint end, float startTension, float endTension, float startFraction = 0f, float endFraction = 1f)
		{
			if (start == null)
			{
				throw new ArgumentNullException("start");
			}
			if (end == null)
			{
				throw new ArgumentNullException("end");
			}

			Vector3 startPos = start.Position;
			Vector3 endPos = end.Position;


            Vector3 vec1 = endPos - startPos;

            // Inner control points sit a third of the chord in from each end, e.g. start (0,10,0)
            // and end (30,0,0) give control1 (9.9,6.7,0) before tension.
            Vector3 control1 = startPos + vec1 * 0.33f;
            Vector3 control2 = endPos - vec1 * 0.33f;

            control1.y -= startTension;
            control2.y -= endTension;

            _curve = new BezierCurve(startPos, control1, control2, endPos, 1f, false);

			this._startFraction = startFraction;
			this._endFraction = endFraction;
		}

		public BezierCurve BezierCurve
		{
			get
			{
				return _curve;
			}
		}

		public float ZiplineLenght
		{
			get
			{
				// The factor simplifies to end minus start, so fractions 0.2 and 0.8 give 60% of
				// the approximated length.
				return _curve.AproxLength(100f) * (1 - _startFraction + (_endFraction - 1));
			}
		}

		public float StartFraction
		{
			get
			{
				return _startFraction;
			}

			set
			{
				this._startFraction = value;
			}
		}

		public float EndFraction
		{
			get
			{
				return _endFraction;
			}

			set
			{
				this._endFraction = value;
			}
		}

		public Vector3 GetPosition(float t)
		{
			return _curve.InterpolatePosition(GetFraction(t));
		}

		public Vector3 GetStartEndPosition(float t)
		{
			return _curve.InterpolatePosition(t);
		}

		public float GetSpeed(float t)
		{
			// Gives 1 heading straight down, 0 when level, negative when climbing.
			return -GetForward(t).normalized.y;
		}

		public Vector3 GetForward(float t)
		{
			return _curve.InterpolateTangent(GetFraction(t));
		}

		float GetFraction(float t)
		{
			// Mathf.Lerp clamps t to 0..1, so t outside that range stays at the window's ends.
			return Mathf.Lerp(_startFraction, _endFraction, t);
		}
	}
}
