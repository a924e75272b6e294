// Stand-in for the IGAWorks (Adbrix) analytics plug-in: every call is logged to Events.
using System.Collections.Generic;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static readonly List<string> Events = new List<string>();
		public enum CohortVariable { COHORT_1 = 1, COHORT_2, COHORT_3, COHORT_4, COHORT_5 }
		public static void InitPlugin() { Events.Add("InitPlugin"); }

		public static class Common
		{
			public static void startApplication() { Events.Add("startApplication"); }
			public static void startSession() { Events.Add("startSession"); }
			public static void endSession() { Events.Add("endSession"); }
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string name, string param = "") { Events.Add("firstTimeExperience " + name + " " + param); }
			public static void retention(string name, string param = "") { Events.Add("retention " + name + " " + param); }
			public static void setCustomCohort(CohortVariable index, string name) { Events.Add("cohort " + index + " " + name); }
			public static void purchase(string orderId, string productId, string productName, double price, int quantity, string currency, string category)
			{
				// Only the product id, price and currency are kept; the other arguments are
				// ignored.
				Events.Add("purchase " + productId + " " + price + " " + currency);
			}
		}
	}
}
