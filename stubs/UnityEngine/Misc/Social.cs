// Stand-in for the Unity engine: the social platform's local user, signed in on this machine.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine {
	public static class Social {
		public static ILocalUser localUser { get; private set; } = new LocalUser();

		// Host's: a fresh local user that has not signed in.
		public static void Clear() {
			localUser = new LocalUser();
		}

		class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }
			public string userName => "";

			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				callback?.Invoke(true);
			}
		}
	}
}
