// Stand-in for the Chartboost ad SDK (ChartboostSDK): no ads are shown; an interstitial request
// prints its location.
namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation MainMenu = new CBLocation("MainMenu");

		private readonly string _name;

		private CBLocation(string name)
		{
			_name = name;
		}

		public override string ToString()
		{
			return _name;
		}
	}

	public class Chartboost
	{
		public static void showInterstitial(CBLocation location)
		{
			UnityEngine.Engine.Print("Chartboost: interstitial at " + location);
		}
	}
}
