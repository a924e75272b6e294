/*
 * Builds a colour matrix in three steps. It rotates hue around the grey axis (1,1,1), shrinks
 * saturation by scaling across that axis, and then scales lightness.
 */
using System;
using UnityEngine;
namespace live2d.framework
{
    /// <summary>
    /// Provides color conversion helpers for Live2D
    /// </summary>
    public class L2DColorConvertUtil
    {
        /// <summary>
        /// Creates a color adjustment L2DMatrix44 from hue, saturation and lightness
        /// </summary>
        /// <param name="hue">hue</param>
        /// <param name="sat">saturation</param>
        /// <param name="light">luminance</param>
        /// <returns>Hsl matrix</returns>
        public static L2DMatrix44 CreateHslMatrix(float hue, float sat, float light)
        {
            Vector3 v = new Vector3(1, 1, 1);
            Vector3 w = new Vector3(1, 1, 1);
            w.Normalize();

            L2DMatrix44 r = new L2DMatrix44();
            r.multRotate(hue, w);

            Vector3 u = new Vector3(1, 0, 0);
            Vector3 s = Vector3.Cross(v, u);
            s.Normalize();
            // Vector3.Angle gives about 54.74 degrees between (1,1,1) and (1,0,0). The value is
            // converted to radians here and back to degrees below, so the rotations are -54.74 and
            // +54.74 degrees about s, which is (0,1,-1) normalised.
            float cos = -Vector3.Angle(v, u) / 180.0f * (float)Math.PI;

            float scale;
            // Either sign shrinks saturation: sat 30 and sat -30 both give a scale of 0.7.
            if (sat > 0) scale = 1 - (0.01f * sat);
            else scale = 1 + (0.01f * sat);

            r.multRotate(cos * 180.0f / (float)Math.PI, s);
            r.multScale(1, scale, scale);
            r.multRotate(-cos * 180.0f / (float)Math.PI, s);

            float vv = light * 0.01f;
            if (vv > 0)
            {
                float l = 1 - vv;
                // Light 40 gives l 0.6, applied between the two translations. Light -40 also gives
                // 0.6, but scales with no translation.
                r.multTranslate(1, 1, 1); 
                r.multScale(l, l, l); 
                r.multTranslate(-1, -1, -1);
            }
            else
            {
                float l = 1 + vv;
                r.multScale(l, l, l); 
            }

            return r;
        }
    }
}
