// Stands in for the StartApp ad SDK: it shows no ads, only says on the console that ads started and where a banner would be, and takes no back press.
using System;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public enum BannerType
		{
			AUTOMATIC
		}

		public enum BannerPosition
		{
			BOTTOM
		}

		public static void init()
		{
			Console.WriteLine("ads started");
		}

		public static void showSplash()
		{
		}

		public static void loadAd()
		{
		}

		public static bool onBackPressed(string gameObjectName)
		{
			return false;
		}

		public static void addBanner(BannerType type, BannerPosition position)
		{
			Console.WriteLine("banner " + position);
		}

		public static void removeBanner(BannerPosition position)
		{
			Console.WriteLine("banner removed");
		}
	}
}
