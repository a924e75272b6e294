// Stand-in for the Live2D framework's L2DMatrix44: a 4x4 matrix (column-major, as a float[16])
// that each mult* call multiplies on the right by a rotation, scale or translation.
using System;
using UnityEngine;

namespace live2d.framework
{
	public class L2DMatrix44
	{
		protected float[] tr = new float[16];

		public L2DMatrix44() { identity(); }

		public void identity()
		{
			for (int i = 0; i < 16; i++) tr[i] = (i % 5 == 0) ? 1 : 0;
		}

		public float[] getArray() { return tr; }

		/// <summary>Multiplies this matrix on the right by m (column-major).</summary>
		public void mult(float[] m)
		{
			var r = new float[16];
			for (int col = 0; col < 4; col++)
				for (int row = 0; row < 4; row++)
				{
					float s = 0;
					for (int k = 0; k < 4; k++) s += tr[k * 4 + row] * m[col * 4 + k];
					r[col * 4 + row] = s;
				}
			tr = r;
		}

		public void multTranslate(float x, float y, float z)
		{
			mult(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, y, z, 1 });
		}

		public void multScale(float x, float y, float z)
		{
			mult(new float[] { x, 0, 0, 0, 0, y, 0, 0, 0, 0, z, 0, 0, 0, 0, 1 });
		}

		/// <summary>Rotates by degrees about the (normalised) axis.</summary>
		public void multRotate(float degrees, Vector3 axis)
		{
			var a = axis.normalized;
			double rad = degrees * Math.PI / 180.0;
			float c = (float)Math.Cos(rad), s = (float)Math.Sin(rad), t = 1 - c;
			mult(new float[]
			{
				t * a.x * a.x + c,       t * a.x * a.y + s * a.z, t * a.x * a.z - s * a.y, 0,
				t * a.x * a.y - s * a.z, t * a.y * a.y + c,       t * a.y * a.z + s * a.x, 0,
				t * a.x * a.z + s * a.y, t * a.y * a.z - s * a.x, t * a.z * a.z + c,       0,
				0, 0, 0, 1
			});
		}
	}
}
