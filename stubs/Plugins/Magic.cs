// Stand-in for the maker's plug-in layer: sharing records the text or link it was given.
namespace Magic {
	public static class Wand {
		public static void OpenShare(string text) {
			PluginInterface.Ask("Open share: " + text);
		}
	}
}
