// Stand-in for the Unity engine: the social platforms' namespace, which a script's using line names.
namespace UnityEngine.SocialPlatforms;

public interface ILocalUser { }
