// A plain stand-in for Unity's scene loading: example/ loads the scene asked for after the frame.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    internal static int requested = -1;

    public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;
}
