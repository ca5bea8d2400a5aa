// Stand-in for the maker's plug-in layer: text input boxes stay open until the host answers them.
using System;
using System.Collections.Generic;

public enum AVTextInputBoxType { OK }

public enum AVTextInputBoxResponse { OK, CANCEL }

public class AVTextInputBox {
	/// <summary>
	/// The host's: the boxes on screen, most recent last.
	/// </summary>
	public static readonly List<AVTextInputBox> Open = new List<AVTextInputBox>();

	public string title;
	public string defaultText;
	public Action<AVTextInputBoxResponse, string> callback;

	public static void Show(string title, string defaultText, AVTextInputBoxType type, Action<AVTextInputBoxResponse, string> callback, int maxLength = -1) {
		Open.Add(new AVTextInputBox { title = title, defaultText = defaultText, callback = callback });
		PluginInterface.Ask("Dialog: " + title + ": " + defaultText);
	}

	/// <summary>
	/// The host's: closes the most recent box with this answer and the text typed, and runs its callback.
	/// </summary>
	public static void Answer(AVTextInputBoxResponse response, string text) {
		AVTextInputBox box = Open[Open.Count - 1];
		Open.RemoveAt(Open.Count - 1);
		box.callback(response, text);
	}
}
