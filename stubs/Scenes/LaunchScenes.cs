// Stand-in for the Unity editor's scene files: placeholders of the permission screen, Launch and
// Loading scenes.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    static class LaunchScenes
    {
        /// <summary>The first scene: the objects that live for the whole game, and the permission gate.</summary>
        public static void Permission()
        {
            Build.Camera();
            Build.Localization();
            new GameObject("SessionManager").AddComponent<SessionManager>();
            new GameObject("IAP").AddComponent<IAP>();

            GameObject canvas = Build.Canvas();
            PermissionHandler handler = canvas.AddComponent<PermissionHandler>();
            GameObject popUp = Build.Node("PopUp", canvas, false);
            Build.Text("Text", popUp);
            Build.Button("Button_Ok", popUp, handler, "OnPopupOk");
            handler.mPopUp = popUp.transform;
        }

        /// <summary>
        /// The launch screen. The intro clip's event calls OnIntroAnimComplete, which shows the board;
        /// the name plate's tween then ends in WobbleAnimation, which shows Play and Store.
        /// </summary>
        public static void Launch()
        {
            Build.Camera();
            Build.Localization();

            GameObject canvas = Build.Canvas();
            GameObject launcherObject = Build.Node("Launcher", canvas);
            GameLauncher launcher = launcherObject.AddComponent<GameLauncher>();
            Animator intro = launcherObject.AddComponent<Animator>();
            intro.AddClip("Intro", 1f, new AnimationEvent("OnIntroAnimComplete", 0.9f));
            intro.defaultClip = "Intro";

            GameObject board = Build.Node("Panel_Board", canvas, false);
            Build.Image("NamePlate", board, "Sprites/Launch/NamePlate");
            Build.Button("Image_Play", board, launcher, "LoadHUB");
            Build.Button("Image_Store", canvas, launcher, "OnClickStore");
            Build.Button("Button_Privacy", canvas, launcher, "OnClickPrivacyPolicy");
            GameObject friends = Build.Node("Characters", canvas);
            foreach (string friend in new[] { "Ashlynn", "Camille", "Emerson", "Kendall", "Willa" }) Build.Image(friend, friends);
            friends.AddComponent<RandomCharacterWave>();

            GameObject privacy = Build.Node("PrivacyPolicy", canvas, false);
            HubScene.Label(privacy, "Privacy Policy");
            Build.Button("Button_Close", privacy, launcher, "OnClickClosePrivacy");
        }

        public static void Loading()
        {
            Build.Camera();
            GameObject canvas = Build.Canvas();
            Build.Component<LoadingPanel>("Panel_Loading", canvas);
        }
    }
}
