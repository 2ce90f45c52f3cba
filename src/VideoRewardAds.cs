/*
 * Calls the finish callback with success at once, showing no video.
 */
using System;
using UnityEngine;

public static class VideoRewardAds
{
    public static void showVideo(Action<bool> _onFinish)
    {
        _onFinish(true);
    }
}
