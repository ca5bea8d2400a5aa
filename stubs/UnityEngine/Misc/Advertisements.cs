// Stand-in for the Unity engine: the ads package's result of a shown video.
namespace UnityEngine.Advertisements;

public enum ShowResult { Failed, Skipped, Finished }
