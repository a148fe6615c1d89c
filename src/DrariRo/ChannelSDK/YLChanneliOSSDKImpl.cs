/*
 * An iOS channel implementation that overrides nothing and inherits all behavior from
 * LanraLorImpl.
 */
using UnityEngine;

namespace DrariRo.ChannelSDK
{
    public class YLChanneliOSSDKImpl : LanraLorImpl
    {
        public YLChanneliOSSDKImpl()
        {
        }
    }
}
