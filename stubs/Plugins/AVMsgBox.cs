// Stand-in for the maker's plug-in layer: message boxes stay open until the host answers them.
using System;
using System.Collections.Generic;

public enum AVMsgBoxType { OK, YES_NO }

public enum AVMsgBoxResponse { OK, YES, NO }

public class AVMsgBox {
	/// <summary>
	/// The host's: the dialogs on screen, most recent last.
	/// </summary>
	public static readonly List<AVMsgBox> Open = new List<AVMsgBox>();

	public string title;
	public string message;
	public AVMsgBoxType type;
	public Action<AVMsgBoxResponse> callback;

	public static void Show(string title, string message, AVMsgBoxType type = AVMsgBoxType.OK, Action<AVMsgBoxResponse> callback = null) {
		Open.Add(new AVMsgBox { title = title, message = message, type = type, callback = callback });
		PluginInterface.Ask("Dialog: " + title + ": " + message);
	}

	/// <summary>
	/// The host's: closes the most recent dialog with this answer and runs its callback.
	/// </summary>
	public static void Answer(AVMsgBoxResponse response) {
		AVMsgBox box = Open[Open.Count - 1];
		Open.RemoveAt(Open.Count - 1);
		box.callback?.Invoke(response);
	}
}
