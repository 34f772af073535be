/*
 * Holds two Android class-name strings and an enum of three notification timing modes.
 */
using UnityEngine;

public class NotificationManager {
    private static string fullClassName = "com.honeydew.gowar.AndroidNotification";
    private static string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";

    public enum NotificationExecuteMode {
		Inexact
		, Exact
		, ExactAndAllowWhileIdle
	}
}
