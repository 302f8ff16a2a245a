/*
 * Counts frames in Update and, once at least a second of unscaled real time has passed, divides
 * the count by the exact elapsed time. For example, 58 frames over 1.02 s give 56.9. OnGUI shows
 * 0.0 until the first second ends.
 */
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// Shows the frames per second, measured over each second of real time.
    /// </summary>
    public class SwordProfiler : MonoBehaviour
    {
        private int frames;
        private float lastTime;
        private float fps;

        void Start()
        {
            lastTime = Time.realtimeSinceStartup;
        }

        void Update()
        {
            frames++;
            float now = Time.realtimeSinceStartup;
            if (now - lastTime >= 1f)
            {
                fps = frames / (now - lastTime);
                frames = 0;
                lastTime = now;
            }
        }

        void OnGUI()
        {
            GUI.Label(new Rect(10, 10, 120, 20), "FPS: " + fps.ToString("F1"));
        }
    }
}
