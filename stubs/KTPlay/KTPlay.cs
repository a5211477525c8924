// Stand-in for the KTPlay SDK's community window: showing it is logged.
using UnityEngine;

public static class KTPlay
{
    public static void Show()
    {
        Debug.Log("[KTPlay] community window");
    }
}
