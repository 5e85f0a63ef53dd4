/*
 * Sends messages to Unity's console, plain Log only in development mode, and appends each message
 * without its timestamp to txtLogger whenever that string is not null.
 */
using UnityEngine;
using System;

public class DEBUG {
	public static string txtLogger;	
	
	public static void Log(object message) {
		if (Constants.DEVELOPMENT) {			
			Debug.Log(DateTime.Now + " " + message);			
		}
		if (txtLogger != null)  {
			txtLogger += message + "\n";
		}
	}
	
	public static void LogError(object message) {
		Debug.LogError(DateTime.Now + " " + message);
		if (txtLogger != null)  {
			txtLogger += message + "\n";
		}
	}
	
	public static void LogWarning(object message) {
		Debug.LogWarning(DateTime.Now + " " + message);
		if (txtLogger != null)  {
			txtLogger += message + "\n";
		}
	}
}
