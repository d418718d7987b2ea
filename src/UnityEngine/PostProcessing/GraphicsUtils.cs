namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Helpers for the post-processing objects.
    /// </summary>
    public static class GraphicsUtils
    {
        /// <summary>
        /// Destroys the object: Destroy while playing, DestroyImmediate in the editor.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;

            if (Application.isPlaying)
                Object.Destroy(obj);
            else
                Object.DestroyImmediate(obj);
        }
    }
}
