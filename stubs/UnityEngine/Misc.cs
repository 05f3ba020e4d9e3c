// Stand-in for the Unity engine: screen, application, sound, assets, log, input and coroutine waits.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        // No browser here: prints the address it would open.
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    // No speaker here: what plays is seen through clip, isPlaying and playCount.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public int playCount;

        public void Play()
        {
            isPlaying = true;
            playCount++;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        None
    }

    // No keyboard here: no key is ever pressed.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
