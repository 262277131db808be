/*
 * Keeps the current and previous scene in one shared instance. It loads scenes either directly by
 * build index or through a "Loading" scene, and reports each transition as analytics enter and
 * exit events. LoadsceneAsync stores the target in SessionData.LEVEL_TO_LOAD, switches to the
 * loading scene and shifts the current/previous pair. It then builds event names from the previous
 * scene, the target scene and the current character. The recorded previous scene also gives
 * GetCBLocation its location name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using ChartboostSDK;
using System;

public class MySceneManager
{
	//current scene and previously loaded scene
	static MySceneManager instance;
	/// <summary>
	/// Both fields hold the enum's default value until SetLaunchScene or a load sets them. The
	/// previous value chooses the analytics branch and the Chartboost location.
	/// </summary>
	ESCENES  currentLevel, previouslyLoadedLevel;

	public MySceneManager() {

	}

	/// <summary>
	/// Created on first access and reused afterwards, so scene history carries across loads for
	/// callers of this property.
	/// </summary>
	public static MySceneManager sharedInstance {
		get {
			if (instance == null) {
				instance = new MySceneManager ();
			}
			return instance;
		}
	}

	/// <summary>
	/// The enum value is cast to the build index, so the enum's order must match the build
	/// settings. This path sends no analytics events.
	/// </summary>
	public void LoadSceneNormally(ESCENES sceneName) {
		SetCurrentAndPreviousLevels (sceneName);
		SceneManager.LoadScene ((int)sceneName);
	}

	public void LoadsceneAsync(ESCENES sceneName) {
		// The loading scene reads its target from SessionData, so the target is stored before that
		// scene is requested.
		SessionData.LEVEL_TO_LOAD = sceneName;
		SceneManager.LoadScene ("Loading");

		// Must run before the analytics below, which read previouslyLoadedLevel as the scene being
		// left.
		SetCurrentAndPreviousLevels (sceneName);

		if (previouslyLoadedLevel != ESCENES.LAUNCH) {
			
			// For example, going from HUB to STORE sends enter "s_store" and exit ("hub", "store",
			// "s_hub").
			if (sceneName == ESCENES.COLLECTIONS) {
				
				Analytics.Instance.AddEnterEvent ("s_" + sceneName.ToString ().ToLower () + "_" + SessionData.CURRENT_CHARACTER.ToString().ToLower());
				Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower (), sceneName.ToString ().ToLower () + "_" + SessionData.CURRENT_CHARACTER.ToString().ToLower(), "s_" + previouslyLoadedLevel.ToString ().ToLower (), true, SessionData.CURRENT_CHARACTER.ToString().ToLower());
                    
			} else if (sceneName == ESCENES.MINIGAME) {
				// Only these two characters have minigame event names, so any other character logs
				// nothing on this branch.
				if (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.ASHLYNN) {
					Analytics.Instance.AddEnterEvent ("s_" + sceneName.ToString ().ToLower () + "_teaparty");
					Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower (), sceneName.ToString ().ToLower () + "_teaparty", "s_" + previouslyLoadedLevel.ToString ().ToLower (), true, SessionData.CURRENT_CHARACTER.ToString().ToLower());
				} else if (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.HOYT) {
					Analytics.Instance.AddEnterEvent ("s_" + sceneName.ToString ().ToLower () + "_hidden_object");
					Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower (), sceneName.ToString ().ToLower () + "_hidden_object", "s_" + previouslyLoadedLevel.ToString ().ToLower (), true, SessionData.CURRENT_CHARACTER.ToString().ToLower());
				}
			}else if (sceneName ==  ESCENES.STORE) {
				Analytics.Instance.AddEnterEvent ("s_"+sceneName.ToString().ToLower());

				if (previouslyLoadedLevel == ESCENES.MINIGAME) {
					if (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.ASHLYNN) {
						Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower ()+"_teaparty", sceneName.ToString ().ToLower (), "s_"+previouslyLoadedLevel.ToString ().ToLower ()+"_teaparty", true, SessionData.CURRENT_CHARACTER.ToString().ToLower());
					} else if (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.HOYT) {
						Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower ()+"_hidden_object", sceneName.ToString ().ToLower (), "s_"+previouslyLoadedLevel.ToString ().ToLower ()+"_hidden_object", true, SessionData.CURRENT_CHARACTER.ToString().ToLower());
					}
				} else if (previouslyLoadedLevel == ESCENES.HUB) {

					Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower (), sceneName.ToString ().ToLower (), "s_"+previouslyLoadedLevel.ToString ().ToLower (), true, string.Empty);
				}else if (previouslyLoadedLevel == ESCENES.COLLECTIONS) {

					// Moving from collections to the store is reported under the dressup names.
					Analytics.Instance.AddExitEvent ("minigame_dressup", sceneName.ToString ().ToLower (), "s_dressup", true, string.Empty);
                    
				}
            
			} else if (sceneName ==  ESCENES.HUB) {
				Analytics.Instance.AddEnterEvent ("s_"+sceneName.ToString().ToLower());

				if (previouslyLoadedLevel == ESCENES.STORE) {

					Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower (), sceneName.ToString ().ToLower (), "s_"+previouslyLoadedLevel.ToString ().ToLower (), true, string.Empty);

				} else if (previouslyLoadedLevel == ESCENES.COLLECTIONS) {

					Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower () + "_" + SessionData.CURRENT_CHARACTER.ToString().ToLower(), sceneName.ToString ().ToLower (), "s_" + previouslyLoadedLevel.ToString ().ToLower () + "_"+SessionData.CURRENT_CHARACTER.ToString().ToLower(), true, string.Empty);

				} else if (previouslyLoadedLevel == ESCENES.MINIGAME) {
					if (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.ASHLYNN) {
						Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower () + "_teaparty", sceneName.ToString ().ToLower (), "s_" + previouslyLoadedLevel.ToString ().ToLower () + "_teaparty", true, string.Empty);
					} else if (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.HOYT) {
						Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString ().ToLower () + "_hidden_object", sceneName.ToString ().ToLower (), "s_" + previouslyLoadedLevel.ToString ().ToLower () + "_hidden_object", true, string.Empty);
					}
				}
			}
		} else if (previouslyLoadedLevel == ESCENES.LAUNCH) {
			Analytics.Instance.AddEnterEvent ("s_" + sceneName.ToString().ToLower());

			Analytics.Instance.AddExitEvent (previouslyLoadedLevel.ToString().ToLower(), sceneName.ToString().ToLower(), "s_"+previouslyLoadedLevel.ToString ().ToLower(), true, string.Empty);
		}
			
	}


	void SetCurrentAndPreviousLevels(ESCENES sceneName) {
		// While previous is NONE it is set to the target itself rather than the old current, so
		// the previous and current scenes then match.
		if (previouslyLoadedLevel != ESCENES.NONE) {
			previouslyLoadedLevel = currentLevel;
		} else {
			previouslyLoadedLevel = sceneName; 
		}
		currentLevel = sceneName;
	}

	public ESCENES GetPreviouslyLoadedLevel() {
		return previouslyLoadedLevel;
	}

	public ESCENES GetCurrentLevel() {
		// NONE is replaced by LAUNCH in the stored field, not only in the returned value.
		if (currentLevel == ESCENES.NONE) {
			currentLevel = ESCENES.LAUNCH;
		}
		return currentLevel;
	}

	public void SetLaunchScene() {
		previouslyLoadedLevel = ESCENES.LAUNCH;
		currentLevel = ESCENES.LAUNCH;
	}

	public CBLocation GetCBLocation() {
		// For example, a previous scene of HUB gives the location "exit_hub".
		return CBLocation.locationFromName ("exit_" + previouslyLoadedLevel.ToString().ToLower());
	}
}
