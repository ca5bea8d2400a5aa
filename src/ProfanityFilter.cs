using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of words a user name may not hold, read from the "ProfanityFilter" text resource
/// (one word a line) when one ships with the game.
/// </summary>
public static class ProfanityFilter {
	private static HashSet<string> words = new HashSet<string> ();

	public static void LoadFilter () {
		words.Clear ();
		TextAsset list = (TextAsset)Resources.Load ("ProfanityFilter", typeof(TextAsset));
		if (list != null) {
			foreach (string word in list.text.Split (new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)) {
				words.Add (word.Trim ().ToLowerInvariant ());
			}
		}
	}
}
