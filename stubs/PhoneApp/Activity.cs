// 手机 App 的替身（stand-in）：Android 的 UnityPlayer.currentActivity
using System.IO;
using UnityEngine;

public class Activity
{
    public byte[] getDataFromAsset(string path)
    {
        return File.ReadAllBytes(path);
    }

    public void UnityToAndRoidAD() { Debug.Log("[Android] UnityToAndRoidAD"); }

    public void UnityToAndroidLoadStart() { Debug.Log("[Android] UnityToAndroidLoadStart"); }

    public void UnityToAndroidLoadSuccess() { Debug.Log("[Android] UnityToAndroidLoadSuccess"); }

    public void UnityToAndRoidShare(string num) { Debug.Log("[Android] UnityToAndRoidShare " + num); }
}
