// Stand-in for the Unity Ads helper's settings asset class.
using UnityEngine;

public class UnityAdsSettings : ScriptableObject
{
    public string androidGameId;
    public string iosGameId;
}
