// Stand-in for Unity's scene manager (UnityEngine.SceneManagement), not Unity itself. The host
// registers each scene's builder by build index and name; a load replaces the scene's objects at the
// end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        static readonly List<(Scene scene, Action build)> scenes = new List<(Scene, Action)>();
        static Scene active = new Scene { buildIndex = -1 };

        public static void Register(int buildIndex, string name, Action build)
        {
            scenes.RemoveAll(s => s.scene.buildIndex == buildIndex);
            scenes.Add((new Scene { buildIndex = buildIndex, name = name }, build));
        }

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int buildIndex) => Engine.pendingScene = buildIndex;
        public static void LoadScene(string name) => LoadScene(scenes.First(s => s.scene.name == name).scene.buildIndex);

        /// <summary>Progress rises to 0.9; the scene loads once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(int buildIndex)
        {
            var op = new AsyncOperation { buildIndex = buildIndex };
            Engine.loads.Add(op);
            return op;
        }

        internal static void Build(int buildIndex)
        {
            var entry = scenes.First(s => s.scene.buildIndex == buildIndex);
            active = entry.scene;
            Engine.Build(entry.build);
        }
    }
}
