// Stand-in for the ad SDK: it shows no ad. It prints that an interstitial was requested and counts
// the requests.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;

        CBLocation(string name) => this.name = name;
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        public static int Requests { get; private set; }

        public static void showInterstitial(CBLocation location)
        {
            Requests++;
            Console.WriteLine("Chartboost: interstitial requested at " + location);
        }
    }
}
