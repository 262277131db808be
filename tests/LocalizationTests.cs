/*
 * Checks localized text in two ways. One runs the host as a child process under a Spanish locale
 * and matches the texts it prints. The other calls LocalizationText and Localization in-process
 * after the hub has loaded. RunHost feeds a newline-separated script of wait, click, key and show
 * commands on standard input and returns all the host printed. Each shown object appears as its
 * path followed by text="...".
 */
using System;
using System.Diagnostics;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The game's texts in the device's language, and LocalizationText's keyed table.</summary>
    public class LocalizationTests
    {

        /// <summary>The host as its own process with the machine's locale set, fed typed commands.</summary>
        static string RunHost(string locale, string commands)
        {
            // A fresh folder per run keeps saved data from other runs or in-process tests out of
            // the host. The finally block removes it even when the run fails.
            string persistent = Path.Combine(Path.GetTempPath(), "game-tests-host-" + Guid.NewGuid());
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // Both variables get the locale, so the host sees it whichever one it reads.
            start.Environment["LANG"] = start.Environment["LC_ALL"] = locale;
            start.Environment["PERSISTENT_DATA_PATH"] = persistent;
            // The internet check goes through the test's proxy, or else to a closed local port.
            start.Environment["http_proxy"] = ((System.Net.WebRequest.DefaultWebProxy as System.Net.WebProxy) ?? Game.Offline).Address.ToString();
            try
            {
                using (Process host = Process.Start(start))
                {
                    // Closing standard input ends the script. Reading all output before
                    // WaitForExit stops a full output pipe from stalling the child.
                    host.StandardInput.Write(commands);
                    host.StandardInput.Close();
                    string output = host.StandardOutput.ReadToEnd();
                    host.WaitForExit();
                    return output;
                }
            }
            finally { Directory.Delete(persistent, true); }
        }

        [Fact]
        public void InLatinAmericanSpanishTheGamesTextsAreSpanish()
        {
            const string Entry = "PopUpCanvas/Popup_Tutorial(Clone)/PopupPanel_Entry/", Sub = "PopUpCanvas/HUD/Panel_Settings/Bg/SubMenu_Settings/";
            string output;
            // Online lets the EULA link reach the parent gate in the child, through the proxy
            // passed as http_proxy.
            using (new Online())
                output = RunHost("es_MX.UTF-8", "wait 3\nclick Canvas/Button_Privacy\nshow Canvas/PrivacyPolicy\nclick Canvas/PrivacyPolicy/Button_Close\n" +
                    "click Canvas/Panel_Board/Image_Play\nwait 2\nshow " + Entry + "\nclick " + Entry + "Step1/Button_Close\nwait 2\nshow " + Entry + "\n" +
                    "click " + Entry + "Step2/Button_Close\nwait 1\nshow " + Entry + "\nkey Escape\n" +
                    "key Escape\nshow PopUpCanvas/Panel_PopUp\nclick PopUpCanvas/Panel_PopUp/Bg/Button_No\nclick PopUpCanvas/HUD/Button_Settings\nshow PopUpCanvas/HUD/Panel_Settings\n" +
                    "click PopUpCanvas/HUD/Panel_Settings/Bg/Menu_Settings/Button_Settings\nclick " + Sub + "Button_Eula\nclick PopUpCanvas/HUD/EULA/Viewport/Content/Button_Link\nshow PopUpCanvas/ParentGate(Clone)\n");
            Assert.Contains("PrivacyPolicy/Text  text=\"Política de privacidad\"", output);
            Assert.Contains("text=\"¡Bienvenida a\\nWellieWishers Garden Fun!\\nDesliza y toca para explorar.\"", output);
            Assert.Contains("Step2/PopUp/Text  text=\"Desliza para explorar el jardín.\"", output);
            Assert.Contains("Step3/PopUp/Text  text=\"Toca un letrero para visitar el jardín de una amiga.\"", output);
            Assert.Contains("text=\"¿Quieres salir del juego?\"", output);
            Assert.Contains("Panel_Settings/Bg/Text  text=\"Ajustes\"", output);
            Assert.Contains("Menu_Settings/Button_Credits/Text  text=\"Créditos\"", output);
            // The gate's digits are random, so only the first word is pinned to the Spanish number
            // words.
            Assert.Matches("NumbersText  text=\"Ingresa los números (uno|dos|tres|cuatro|cinco|seis|siete|ocho|nueve), [a-z]+ y [a-z]+\"", output);
        }

        [Fact]
        public void LocalizationTextGivesAKeysEnglishTextTheSignsTheirImagesAMissingTextStaysAsItIsAndOtherLanguagesReadTheirColumn()
        {
            // The game's constants are read once a scene's Localization has woken, as in the game.
            Game.Hub();
            Assert.Equal("Tap the garden to find acorns.", LocalizationText.GetText("hub_acorns_tip"));
            // The second argument returns the text in upper case. An unknown key comes back
            // unchanged.
            Assert.Equal("TAP THE GARDEN TO FIND ACORNS.", LocalizationText.GetText("hub_acorns_tip", true));
            Assert.Equal("no_such_key", LocalizationText.GetText("no_such_key"));
            // Image keys get the language suffix, en-us here, and the shed sign's sprite is loaded
            // under that name.
            Assert.Equal("SignShed_en-us", LocalizationText.GetImageText("SignShed"));
            Assert.Equal("SignShed_en-us", Game.Find("Canvas/Layer2/Content/4/SignShed").GetComponent<Image>().sprite.name);
            Commands.Click("PopUpCanvas/HUD/Acorns");
            Assert.Equal("Tap the garden to find acorns.", Game.Text("PopUpCanvas/HUD/AcornTutorial_Hub/Text"));
            // GetLocalizedText returns unmatched text as given and logs a line saying so.
            string log = Game.Log(() => Assert.Equal("No such words", Localization.instance.GetLocalizedText("No such words")));
            Assert.Contains("can't find the language text for this  ==No such words", log);

            // A French device reads a row's French column, and the English where the row has none.
            Localization._currentLanguage = Localization.FRANCE;
            // The row goes into the live table, so lookups on this instance see it at once.
            Localization.instance.m_localizationText.Data.Add(new LocalizedText { en_us = "Garden", fr_fr = "Jardin" });
            Assert.Equal("Jardin", Localization.instance.GetLocalizedText("Garden"));
            Assert.Equal("Challenge", Localization.instance.GetLocalizedText("Challenge"));
        }
    }
}
