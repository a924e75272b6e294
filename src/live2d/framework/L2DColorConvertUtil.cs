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
            Vector3 greyAxis = new Vector3(1, 1, 1);
            Vector3 unitGreyAxis = new Vector3(1, 1, 1);
            unitGreyAxis.Normalize();

            L2DMatrix44 matrix = new L2DMatrix44();
            matrix.multRotate(hue, unitGreyAxis);

            Vector3 redAxis = new Vector3(1, 0, 0);
            Vector3 tiltAxis = Vector3.Cross(greyAxis, redAxis);
            tiltAxis.Normalize();
            // Vector3.Angle gives about 54.74 degrees between (1,1,1) and (1,0,0). The value is
            // converted to radians here and back to degrees below, so the rotations are -54.74 and
            // +54.74 degrees about tiltAxis, which is (0,1,-1) normalised.
            float tiltAngle = -Vector3.Angle(greyAxis, redAxis) / 180.0f * (float)Math.PI;

            float scale;
            // Either sign shrinks saturation: sat 30 and sat -30 both give a scale of 0.7.
            if (sat > 0) scale = 1 - (0.01f * sat);
            else scale = 1 + (0.01f * sat);

            matrix.multRotate(tiltAngle * 180.0f / (float)Math.PI, tiltAxis);
            matrix.multScale(1, scale, scale);
            matrix.multRotate(-tiltAngle * 180.0f / (float)Math.PI, tiltAxis);

            float lightRate = light * 0.01f;
            if (lightRate > 0)
            {
                float lightScale = 1 - lightRate;
                // Light 40 gives 0.6, applied between the two translations. Light -40 also gives
                // 0.6, but scales with no translation.
                matrix.multTranslate(1, 1, 1); 
                matrix.multScale(lightScale, lightScale, lightScale); 
                matrix.multTranslate(-1, -1, -1);
            }
            else
            {
                float lightScale = 1 + lightRate;
                matrix.multScale(lightScale, lightScale, lightScale); 
            }

            return matrix;
        }
    }
}
