// The Preload scene: the loading screen, kept across scenes, that loads Main.
using UnityEngine;
using static Kit;

static class PreloadScene
{
    public static void Build()
    {
        // "Loading" is found by tag; child 0 is the screen that zooms in and out.
        GameObject loading = Tagged(Ui("Loading", null), "Loading");
        var pre = loading.AddComponent<preloader>();
        GameObject screen = Panel("LoadingScreen", loading);
        Txt("LoadingText", screen, "LOADING");
        pre.slider = Sld("LoadingBar", screen);
        loading.AddComponent<PreloaderScreen>();
    }
}
