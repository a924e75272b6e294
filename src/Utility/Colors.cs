/*
 * Named colour constants; each getter builds a new Color, and pink is full red and blue with no
 * green.
 */
using UnityEngine;

namespace JALRERA.Utility
{
	public static class Colors
	{
		public static Color pink { get { return new Color(1.0f, 0.0f, 1.0f); } } 
		public static Color orange { get { return new Color(1.0f, 0.6f, 0.0f); } } 
		public static Color lightYellow { get { return new Color(1.0f, 1.0f, 0.6f); } } 
	}
}
