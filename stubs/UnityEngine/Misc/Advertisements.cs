// Stand-in for the Unity engine: the ads package's namespace, which a script's using line names.
namespace UnityEngine.Advertisements;

public enum ShowResult { }
