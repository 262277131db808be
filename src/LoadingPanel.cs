/*
 * Half a second after the panel starts, begins loading the scene whose build index is
 * SessionData.LEVEL_TO_LOAD, then unloads unused assets once the load finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingPanel : MonoBehaviour
{
    private bool isLoadingStarted;
    private AsyncOperation asyncOp;

    [SerializeField]
    private Image barImage;

    void Start()
    {
        asyncOp = null;
        isLoadingStarted = false;
        Invoke("LoadNewScene", 0.5f);
    }

    void Update() {
        if (isLoadingStarted) {

        }
    }

    /// <summary>
    /// Loads the new scene.
    /// </summary>
    private void LoadNewScene()
    {
        StartCoroutine(LoadSceneAsync());
    }

    #region CO-ROUTINE

    private IEnumerator LoadSceneAsync()
    {
        isLoadingStarted = true;
        // The load is asynchronous, and with activation allowed the new scene replaces the current
        // one as soon as it is ready.
        asyncOp = SceneManager.LoadSceneAsync((int)SessionData.LEVEL_TO_LOAD);
        asyncOp.allowSceneActivation = true;
        yield return asyncOp;        
        Resources.UnloadUnusedAssets();
    }
    #endregion
}
