// Stands in for Unity's UnityEngine.SceneManagement, which is not available here.
// No scene files: the host registers a builder for each build index, as Unity's build settings list the scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static readonly Dictionary<int, Action> Builders = new Dictionary<int, Action>();

    public static void LoadScene(int sceneBuildIndex)
    {
        PlayerLoop.Clear();
        // Builds the new scene at once, whereas Unity loads it only in the next frame.
        Builders[sceneBuildIndex]();
    }
}
