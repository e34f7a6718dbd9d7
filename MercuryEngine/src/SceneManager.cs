/*
 * Reads the active scene name from the engine and starts loading scenes asynchronously by path.
 */
namespace MercuryEngine
{
    public static class SceneManager
    {
        public static string ActiveScene => InternalCalls.SceneManager_GetActiveSceneName();

        // Fire and forget.
        public static AsyncOperation LoadSceneAsync(string path)
        {
            InternalCalls.SceneManager_LoadSceneAsync(path);
            return new AsyncOperation(null);
        }
    }
}
