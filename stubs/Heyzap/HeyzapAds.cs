// Stand-in for the Heyzap ad plug-in: start-up of the ad service; the ads are in HZAds.cs.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
            Debug.Log("Heyzap: started for publisher " + publisherId);
        }
    }
}
