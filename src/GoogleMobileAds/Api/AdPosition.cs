/*
 * Lists the fixed screen anchors where an ad can be placed: top, bottom, each corner, or center.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    // Indicates the position on the screen where an ad will be placed.
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
    }
}
