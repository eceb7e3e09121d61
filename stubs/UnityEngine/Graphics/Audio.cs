// Part of the engine stand-in: stands in for UnityEngine.AudioClip and AudioSource. Nothing is heard:
// playing a clip prints "sound NAME" through Engine.Print.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Engine.Print("sound " + clip.name);
		}
	}
}
