/*
 * Picks whether a notification bar sits at the top or bottom.
 */
using UnityEngine;


public enum DravoDorNotificationBarType
{
    Top,
    Bottom
}
