/*
 * Loads a key=value message table once, then returns formatted strings from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Message {	
	
	static bool inited = false;
	static Dictionary<string, string> dict = new Dictionary<string, string>();
			
	// Use this for initialization
	public static void Init(TextAsset messages) {
		if (inited) {
			return;
		}
		string[] lines = messages.text.Split(new char[] {'\n'});
		foreach (string line in lines) {					
			string l =  line.Trim();
			if (l.StartsWith("#") || l.Length == 0) {
				continue;
			}
			// Lines split at the first '=', so values may contain '='; a repeated key keeps its
			// last value.
			int i = l.IndexOf('=');
			if (i != -1) {
				dict[l.Substring(0, i)] = l.Substring(i+1);
			}
		}
		inited = true;
	}
	
	/// <summary>
	/// A missing key returns the key plus "???"; found values go through string.Format before
	/// escaped \n and \t become real characters.
	/// </summary>
	public static string Get(string key, params object[] args) {
		string value = null;
		if (dict.TryGetValue(key, out value)) {
			value = string.Format(value, args);
			value = value.Replace("\\n", "\n");
			value = value.Replace("\\t", "\t");
		} else {
			value =  key + "???";
		}
		return value;
	}
}
