// The UI scene, loaded over Main: UIScript and MapChange with the menu (islands, settings, restart,
// leaderboard, rating), pause and speed buttons, the intro tutorial, the quit, premium and rare-gems
// windows and the gem shop ("IAP": shop, conversion, not enough gems).
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// UIScene builds the UI root with its four script components and connects each button to their
/// methods through lambdas that capture the objects made here.
/// </summary>
static class UIScene
{
    public static void Build()
    {
        // UIScript, MapChange, ButtonScript and Leaderboard all sit on this one root object.
        GameObject root = Ui("UI", null);
        var ui = root.AddComponent<UIScript>();
        var map = root.AddComponent<MapChange>();
        var shop = root.AddComponent<ButtonScript>();
        var board = root.AddComponent<Leaderboard>();

        // Pause (child 0 shown while a wave runs, child 1 while paused) and game speed.
        GameObject pause = Tagged(Ui("PauseButton", root), "PauseButton");
        pause.AddComponent<Image>();
        // The lambda passes the pause button in, so PauseWave can switch between its two icons.
        pause.AddComponent<Button>().onClick.AddListener(() => ui.PauseWave(pause));
        Img("PauseIcon", pause, false);
        Img("PlayIcon", pause, false);
        ui.SpeedButton = Ui("SpeedButton", root);
        ui.SpeedButton.AddComponent<Image>();
        Text speed = Txt("SpeedText", ui.SpeedButton, "x1");
        // The captured Text lets ChangeTimeScale rewrite the "x1" label.
        ui.SpeedButton.AddComponent<Button>().onClick.AddListener(() => ui.ChangeTimeScale(speed));

        ui.IntroTutorial = Tagged(Panel("IntroTutorial", root), "IntroTutorial");
        Txt("IntroTutorialText", ui.IntroTutorial, "TAP THE TILE TO BUILD A WEAPON");
        Close("IntroTutorialCloseButton", ui.IntroTutorial, ui.IntroTutorial);

        // The menu.
        GameObject menu = ui.MenuUI = map.MapSelectUI = Panel("MenuUI", root, false);
        // Opening the menu refreshes the high scores and the toggle states each time, so the menu
        // shows current values.
        ui.MenuButton = Btn("MenuButton", root, () =>
        {
            menu.SetActive(true);
            menu.GetComponent<UIAnimations>().ZoomIn();
            ui.UpdateMenuData();
            ui.UpdateToggles();
        });
        // Island returns the card and also fills the high score Text and button fields of
        // UIScript.
        ui.MeadowIsland = Island("MeadowIsland", menu, map.LoadMeadowIsland, out ui.MeadowIslandHighScore, out ui.MeadowIslandButton);
        ui.CandyIsland = Island("CandyIsland", menu, map.LoadCandyIsland, out ui.CandyIslandHighScore, out ui.CandyIslandButton);
        ui.MiniIsland = Island("MiniIsland", menu, map.LoadMiniIsland, out ui.MiniIslandHighScore, out ui.MiniIslandButton);
        ui.BackgroundMusicToggle = Tgl("BackgroundMusicToggle", menu, ui.BackgroundMusic);
        ui.EnemySoundsToggle = Tgl("EnemySoundsToggle", menu, ui.EnemySounds);
        ui.WeaponSoundsToggle = Tgl("WeaponSoundsToggle", menu, ui.WeaponSounds);
        ui.AllSoundsToggle = Tgl("AllSoundsToggle", menu, ui.AllSounds);
        ui.WeaponBubbleToggle = Tgl("WeaponBubbleToggle", menu, ui.WeaponBubble);
        Btn("RestartGameButton", menu, ui.RestartGame);
        board.LeaderboardButton = Btn("LeaderboardButton", menu);
        // The button passes its own GameObject to StartLeaderboard.
        board.LeaderboardButton.onClick.AddListener(() => board.StartLeaderboard(board.LeaderboardButton.gameObject));
        Txt("LeaderboardButtonText", board.LeaderboardButton.gameObject, "VIEW LEADERBOARDS");
        ui.PremiumButton = Btn("PremiumButton", menu).gameObject;
        Txt("PremiumButtonText", ui.PremiumButton, "GET PREMIUM");
        // The review and quit panels are children of the root, not of the menu, so closing the
        // menu does not hide them.
        GameObject review = ui.Review = Panel("Review", root, false);
        Btn("RateButton", menu, () => { review.SetActive(true); review.GetComponent<UIAnimations>().ZoomIn(); });
        GameObject quit = ui.QuiteGameWindow = Panel("QuiteGameWindow", root, false);
        Btn("QuitButton", menu, () => { quit.SetActive(true); quit.GetComponent<UIAnimations>().ZoomIn(); });
        Close("CloseMenuButton", menu, menu);

        // Rating, quitting, premium, rare gems.
        Txt("ReviewText", review, "ENJOYING THE GAME? RATE IT FOR 500 COINS");
        // Each choice hides the review panel after it runs.
        Btn("AddBonusCoinsButton", review, () => { ui.AddBonusCoins(); review.SetActive(false); });
        Btn("DontAskAgainButton", review, () => { ui.DontAskAgain(); review.SetActive(false); });
        Close("CloseReviewButton", review, review);
        Txt("QuiteGameText", quit, "QUIT THE GAME?");
        Btn("QuitGameButton", quit, ui.QuitGame);
        Close("CancelQuitButton", quit, quit);
        // Two premium windows are made, but only the first is handed to IAP further down.
        ui.PremiumWindow = new[] { Premium("PremiumWindow1", root, ui), Premium("PremiumWindow2", root, ui) };
        GameObject rare = ui.RareGemsWindow = Panel("RareGemsWindow", root, false);
        Txt("RareGemsText", rare, "RARE GEMS DROP FROM ENEMIES - TAP THEM TO COLLECT");
        Btn("CloseRareGemsWindowButton", rare, () => { ui.CloseRareGemsWindow(); rare.SetActive(false); });

        // The gem shop: child 0 the shop, child 1 the conversion screen, child 2 "not enough gems".
        GameObject iap = ui.IAPCanvas = Tagged(Ui("IAP", root), "IAP");
        var iapScript = iap.AddComponent<IAP>();
        // The panels are created in the order shop, conversion and not enough gems, which gives
        // the child indices 0, 1 and 2. PremiumSuccess, made last, becomes child 3.
        GameObject gemShop = Panel("GemShop", iap, false);
        Txt("GemShopText", gemShop, "GEM PACKS (PURCHASES ARE NOT AVAILABLE HERE)");
        Btn("OpenGemsConversionButton", gemShop, shop.OpenGemsConversion);
        Close("CloseGemShopButton", gemShop, gemShop);
        GameObject conversion = Panel("GemConversion", iap, false);
        ui.GemConversionText = Txt("GemConversionText", conversion);
        // The tag lets the text be found by name of tag rather than through a field.
        ui.GemConversionText.tag = "ConversionLimit";
        Txt("CoinPackagesText", conversion, "20 GEMS = 200 COINS, 100 GEMS = 1000 COINS, 200 GEMS = 2000 COINS");
        Btn("CoinPackage1Button", conversion, ui.CoinPackage1);
        Btn("CoinPackage2Button", conversion, ui.CoinPackage2);
        Btn("CoinPackage3Button", conversion, ui.CoinPackage3);
        Close("CloseGemConversionButton", conversion, conversion);
        GameObject notEnough = Panel("NotEnoughGems", iap, false);
        Txt("NotEnoughGemsText", notEnough, "NOT ENOUGH GEMS");
        // The "not enough gems" panel is hidden before the gem shop opens.
        Btn("GetGemsButton", notEnough, () => { notEnough.SetActive(false); shop.OpenGemsIAP(); });
        Close("CloseNotEnoughGemsButton", notEnough, notEnough);
        iapScript.PremiumWindow = ui.PremiumWindow[0];
        iapScript.PremiumSuccess = Panel("PremiumSuccess", iap, false);
    }

    // An island card (CanvasGroup) with its best round and the button that moves there.
    static GameObject Island(string name, GameObject menu, UnityEngine.Events.UnityAction load, out Text best, out Button go)
    {
        GameObject card = Ui(name, menu);
        // The CanvasGroup lets a whole island card be faded or blocked as a unit.
        card.AddComponent<CanvasGroup>();
        best = Txt(name + "HighScore", card);
        go = Btn(name + "Button", card, load);
        return card;
    }

    static GameObject Premium(string name, GameObject root, UIScript ui)
    {
        GameObject w = Panel(name, root, false);
        Txt(name + "Text", w, "GO PREMIUM: NO ADS AND FAST FORWARD");
        // Closing a premium window calls ClosePremiumWindow and then hides that window.
        Btn("Close" + name + "Button", w, () => { ui.ClosePremiumWindow(); w.SetActive(false); });
        return w;
    }
}
