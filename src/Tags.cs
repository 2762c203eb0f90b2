/*
 * String constants that keep tag names in one place.
 */
using UnityEngine;

public static class Tags {

    public const string Player = "Player";
    public const string MainCamera = "MainCamera";
    public const string MiniGame_BloodBall = "MiniGame_BloodBall";
}
