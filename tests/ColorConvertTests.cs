using live2d.framework;

namespace JALRERA.Tests
{
	public class ColorConvertTests
	{
		static float[] Apply(float[] m, float r, float g, float b)
		{
			return new[]
			{
				m[0] * r + m[4] * g + m[8] * b + m[12],
				m[1] * r + m[5] * g + m[9] * b + m[13],
				m[2] * r + m[6] * g + m[10] * b + m[14],
			};
		}

		[Fact]
		public void NeutralSettingsKeepColour_HueRotatesPrimaries_LightnessScales()
		{
			var same = Apply(L2DColorConvertUtil.CreateHslMatrix(0, 0, 0).getArray(), 0.2f, 0.5f, 0.9f);
			Assert.Equal(new[] { 0.2f, 0.5f, 0.9f }, same, new Near());

			// a third of a turn about the grey axis maps red onto green
			var red = Apply(L2DColorConvertUtil.CreateHslMatrix(120, 0, 0).getArray(), 1, 0, 0);
			Assert.Equal(new[] { 0f, 1f, 0f }, red, new Near());

			// grey is on the axis: saturation leaves it alone
			var grey = Apply(L2DColorConvertUtil.CreateHslMatrix(0, 50, 0).getArray(), 0.5f, 0.5f, 0.5f);
			Assert.Equal(new[] { 0.5f, 0.5f, 0.5f }, grey, new Near());

			// positive lightness moves towards white, negative scales towards black
			var light = Apply(L2DColorConvertUtil.CreateHslMatrix(0, 0, 40).getArray(), 0, 0, 0);
			Assert.Equal(new[] { 0.4f, 0.4f, 0.4f }, light, new Near());
			var dark = Apply(L2DColorConvertUtil.CreateHslMatrix(0, 0, -40).getArray(), 1, 1, 1);
			Assert.Equal(new[] { 0.6f, 0.6f, 0.6f }, dark, new Near());
		}

		class Near : System.Collections.Generic.IEqualityComparer<float>
		{
			public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 1e-4f; }
			public int GetHashCode(float f) { return 0; }
		}
	}
}
