// The Main scene's UI: coins, gems, round, the build panel and its tabs, the upgrade panel with its
// perks, the army, restart, game over, tutorials and the notification feed. Objects are named after
// the field they fill.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// Holds the scene scripts that the Main UI is wired into. Make builds the canvas and assigns the
/// created objects to their fields.
/// </summary>
class Hud
{
    /// <summary>
    /// Make and its helpers use all eight fields, so each must be set before Make is called. Sounds
    /// must carry a Sounds component, which the instant upgrade button reads.
    /// </summary>
    public GlobalScript Global;
    public Money Money;
    public EnemyWaves Waves;
    public Notifications Notes;
    public build Build;
    public BuildModelUI Models;
    public Perks Perks;
    public GameObject Sounds;

    public static void Make(Hud h)
    {
        GlobalScript g = h.Global;
        build b = h.Build;
        BuildModelUI m = h.Models;
        GameObject canvas = Ui("Canvas", null);
        // ButtonScript on the canvas supplies the handlers for the add-coins and add-gems buttons.
        var shop = canvas.AddComponent<ButtonScript>();

        // Coins, gems, round, army.
        g.TotalMoneyUI = Ui("TotalMoneyUI", canvas);
        // One Text object is shared by GlobalScript.TotalMoney and Money.TotalMoneyText.
        g.TotalMoney = h.Money.TotalMoneyText = Txt("TotalMoney", g.TotalMoneyUI);
        g.TotalMoney.tag = "MoneyText";
        Btn("AddCoinsButton", g.TotalMoneyUI, shop.OpenGemsConversion);
        GameObject gems = Ui("TotalGemsUI", canvas);
        g.TotalGems = Txt("TotalGems", gems);
        g.TotalGems.tag = "TotalGems";
        Btn("AddGemsButton", gems, shop.OpenGemsIAP);
        EnemyWaves w = h.Waves;
        w.WaveUI = Ui("WaveUI", canvas);
        w.WaveText = Txt("WaveText", w.WaveUI);
        GameObject army = Ui("ArmyUI", canvas);
        g.SoldierCountText = Txt("SoldierCountText", army);
        g.ArmyLevelText = Txt("ArmyLevelText", army);
        g.ArmyInfoButton = Btn("ArmyInfoButton", army);
        // The army info window starts hidden and holds its fixed text and a close button.
        g.ArmyInfoUI = Panel("ArmyInfoUI", canvas, false);
        Txt("ArmyInfoText", g.ArmyInfoUI, "Deploy your army to meet the enemies on the track. Fallen soldiers heal in 30 seconds.");
        g.ArmyInfoCloseButton = Btn("ArmyInfoCloseButton", g.ArmyInfoUI);

        // Restart, round start, round overlay.
        g.ShowRestartConfirmButton = Btn("ShowRestartConfirmButton", canvas);
        g.ConfirmRestartUI = Panel("ConfirmRestartUI", canvas, false);
        Txt("ConfirmRestartText", g.ConfirmRestartUI, "RESTART THE GAME?");
        g.ConfirmRestartButton = Btn("ConfirmRestartButton", g.ConfirmRestartUI);
        g.CancelRestartButton = Btn("CancelRestartButton", g.ConfirmRestartUI);
        // EndOfRoundUI is one active panel shared by GlobalScript and EnemyWaves. WaveTextButton
        // is the Text placed on its NextRound button.
        g.EndOfRoundUI = w.EndOfRoundUI = Panel("EndOfRoundUI", canvas);
        w.NextRound = Btn("NextRound", g.EndOfRoundUI);
        w.WaveTextButton = Txt("WaveTextButton", w.NextRound.gameObject);
        // The next-round overlay starts hidden.
        w.NextRoundOverlay = Ui("NextRoundOverlay", canvas, false);
        Txt("NextRoundText", w.NextRoundOverlay);

        // Tutorial and bubbles.
        g.UpgradeTutorial = Panel("UpgradeTutorial", canvas, false);
        Txt("UpgradeTutorialText", g.UpgradeTutorial, "TAP YOUR WEAPON TO UPGRADE IT");
        // The close button hides the tutorial window itself.
        g.UpgradeTutorialCloseButton = Close("UpgradeTutorialCloseButton", g.UpgradeTutorial, g.UpgradeTutorial);
        // The bubble holds an arrow image and a WeaponBubble child, and the description text sits
        // inside that child.
        b.BuildDescriptionBubble = Ui("BuildDescriptionBubble", canvas);
        Img("BuildDescriptionArrow", b.BuildDescriptionBubble);
        GameObject weaponBubble = Bubble("WeaponBubble", b.BuildDescriptionBubble);
        b.BuildDescriptionBubbleText = Txt("BuildDescriptionBubbleText", weaponBubble);
        b.BuildInfoBubble = Bubble("BuildInfoBubble", canvas);
        b.BuildInfoBubble.tag = "BuildInfoBubble";
        b.BuildInfoBubbleText = Txt("BuildInfoBubbleText", b.BuildInfoBubble);
        g.UpgradeBubble = Bubble("UpgradeBubble", canvas);
        g.InfoBubble = Bubble("InfoBubble", canvas);

        // Both panels are built under the canvas after the bubbles and before the game over
        // screen.
        BuildPanel(h, canvas);
        UpgradePanel(h, canvas);

        // Game over.
        g.GameOverUI = Ui("GameOverUI", canvas, false);
        // The panel itself is active, so it appears as soon as GameOverUI is set active.
        GameObject over = Panel("GameOverPanel", g.GameOverUI);
        Txt("GameOverText", over, "GAME OVER");
        g.EnemiesKilledText = Txt("EnemiesKilledText", over);
        g.CurrentRoundText = Txt("CurrentRoundText", over);
        g.BestRoundText = Txt("BestRoundText", over);
        g.GameOverAdviceText = Txt("GameOverAdviceText", over);
        g.PlayAgainButton = Btn("PlayAgainButton", over);

        // Notification feed: rows are cloned from the template into the content, after its first child.
        Notifications n = h.Notes;
        n.SoundsManager = h.Sounds;
        n.NotificationsScoll = Ui("NotificationsScoll", canvas);
        n.NotificationsContent = Ui("NotificationsContent", n.NotificationsScoll);
        // Where the layout puts each row: a row made at the origin lies at x 125 in the content, where
        // NotificationPanel bounces it back to (and slides it out from, to -125).
        n.NotificationsContent.transform.position = new Vector3(-125, 0, 0);
        // Created first, this image is the content's first child, the one the rows are placed
        // after.
        Img("NotificationsTop", n.NotificationsContent).color = new Color(0.94f, 0.94f, 0.94f);
        // The row template starts inactive under the scroll rather than in the content, so it is
        // never a row itself.
        GameObject row = Ui("NotificationPanel", n.NotificationsScoll, false);
        row.AddComponent<Image>();
        row.AddComponent<CanvasGroup>();
        row.AddComponent<LayoutElement>();
        row.AddComponent<NotificationPanel>();
        Img("NotificationIcon", row);
        Txt("NotificationText", row);
        n.NotificationPanel = row;
        n.ArmyTrainingPanel = Ui("ArmyTrainingPanel", canvas, false);
        // Notifications receives 4 as its limit.
        n.NotificationLimit = 4;
        // Each icon is a blank sprite named after its field.
        n.TurretIcon = Sprite("TurretIcon"); n.LaserIcon = Sprite("LaserIcon"); n.MissileIcon = Sprite("MissileIcon");
        n.FreezerIcon = Sprite("FreezerIcon"); n.SuperTurretIcon = Sprite("SuperTurretIcon"); n.ArmyIcon = Sprite("ArmyIcon");
        n.ArmyUpgradeIcon = Sprite("ArmyUpgradeIcon"); n.NewSoldierIcon = Sprite("NewSoldierIcon"); n.InfoIcon = Sprite("InfoIcon");
    }

    // A speech bubble that hides when tapped.
    static GameObject Bubble(string name, GameObject parent)
    {
        // Made inactive, with no listener from Btn. The bubble component is added after the
        // Button.
        GameObject g = Btn(name, parent, null, false).gameObject;
        g.AddComponent<bubble>();
        return g;
    }

    // The build panel: three tabs of weapon/army selectors, one info panel per choice with its button.
    static void BuildPanel(Hud h, GameObject canvas)
    {
        build b = h.Build;
        // The one inactive BuildUI object is shared by build and GlobalScript.
        b.BuildUI = h.Global.BuildUI = Ui("BuildUI", canvas, false);
        GameObject panel = b.BuildPanel = Panel("BuildPanel", b.BuildUI);
        b.WeaponTabButton = Btn("WeaponTabButton", panel);
        b.WeaponTabButton2 = Btn("WeaponTabButton2", panel);
        b.ArmyTabButton = Btn("ArmyTabButton", panel);
        b.WeaponSelect = Ui("WeaponSelect", panel);
        // Only the first weapon selector is active at start; the second weapon tab and the army
        // tab start hidden.
        b.WeaponSelect2 = Ui("WeaponSelect2", panel, false);
        b.ArmySelect = Ui("ArmySelect", panel, false);
        GameObject info = Ui("InfoPanels", panel);

        // Each selector button is tagged BuildSelect.
        b.TurretInfo = Pick("TurretInfo", b.WeaponSelect);
        b.LaserInfo = Pick("LaserInfo", b.WeaponSelect);
        b.MissileInfo = Pick("MissileInfo", b.WeaponSelect);
        b.FreezerInfo = Pick("FreezerInfo", b.WeaponSelect);
        b.SuperTurretInfo = Pick("SuperTurretInfo", b.WeaponSelect2);
        b.FlameThrowerInfo = Pick("FlameThrowerInfo", b.WeaponSelect2);
        b.BubblegunInfo = Pick("BubblegunInfo", b.WeaponSelect2);
        b.DeployArmyInfo = Pick("DeployArmyInfo", b.ArmySelect);
        b.AddSoldierInfo = Pick("AddSoldierInfo", b.ArmySelect);
        b.UpgradeSoldierDamageInfo = Pick("UpgradeSoldierDamageInfo", b.ArmySelect);

        // Each weapon info panel takes its cost and range from its prefab's first level and gets a
        // "Build<kind>Button" through the out parameter.
        b.TurretInfoPanel = Weapon("Turret", info, Prefabs.Turret, "HIGH FIRERATE, MEDIUM DAMAGE", out b.BuildTurretButton);
        b.LaserInfoPanel = Weapon("Laser", info, Prefabs.Laser, "LOW FIRERATE, HIGH DAMAGE, HITS AIR", out b.BuildLaserButton);
        b.MissileInfoPanel = Weapon("Missile", info, Prefabs.Missile, "SUPER LOW FIRERATE, SUPER HIGH DAMAGE", out b.BuildMissileButton);
        b.FreezerInfoPanel = Weapon("Freezer", info, Prefabs.Freezer, "NO DAMAGE, SLOWS THE ENEMY", out b.BuildFreezerButton);
        b.SuperTurretInfoPanel = Weapon("SuperTurret", info, Prefabs.SuperTurret, "ULTRA FIRERATE, ULTRA DAMAGE", out b.BuildSuperTurretButton);
        b.FlameThrowerInfoPanel = Weapon("FlameThrower", info, Prefabs.FlameThrower, "ENDLESS FIRE, HIGH DAMAGE", out b.BuildFlameThrowerButton);
        b.BubblegunInfoPanel = Weapon("Bubblegun", info, Prefabs.Bubblegun, "FLOATS AWAY RANDOM ENEMIES", out b.BuildBubblegunButton);

        b.DeployArmyPanel = Info("DeployArmyPanel", info, "Send your soldiers down the track");
        b.DeployArmyButton = Btn("DeployArmyButton", b.DeployArmyPanel);
        Txt("DeployArmyButtonText", b.DeployArmyButton.gameObject, "DEPLOY ARMY");
        // Each army slider runs from 0 to 30 and starts at 0.
        b.DeploySlider = Sld("DeploySlider", b.DeployArmyPanel, 30);
        b.AddSoldierPanel = Info("AddSoldierPanel", info, "One more soldier: 200 coins, 30 seconds");
        b.AddSoldierButton = Priced("AddSoldierButton", b.AddSoldierPanel, "200", "ADD");
        b.AddSoldierSlider = Sld("AddSoldierSlider", b.AddSoldierPanel, 30);
        b.UpgradeSoldierDamagePanel = Info("UpgradeSoldierDamagePanel", info, "+50 damage for every soldier: 50 coins, 30 seconds");
        b.UpgradeArmyButton = Priced("UpgradeArmyButton", b.UpgradeSoldierDamagePanel, "50", "TRAIN");
        b.UpgradeArmySlider = Sld("UpgradeArmySlider", b.UpgradeSoldierDamagePanel, 30);

        // The rotate button starts hidden and sits directly on the canvas.
        h.Models.RotateTowerButton = Btn("RotateTowerButton", canvas, null, false).gameObject;
    }

    static Button Pick(string name, GameObject parent)
    {
        Button p = Btn(name, parent);
        p.tag = "BuildSelect";
        return p;
    }

    /// <summary>
    /// A hidden info panel tagged BuildInfo. Its text child is named by swapping "Panel" for
    /// "Text", so "AddSoldierPanel" gets "AddSoldierText".
    /// </summary>
    static GameObject Info(string name, GameObject parent, string text)
    {
        GameObject p = Tagged(Ui(name, parent, false), "BuildInfo");
        Txt(name.Replace("Panel", "Text"), p, text);
        return p;
    }

    /// <summary>
    /// lv must hold at least one level, since lv[0] is read. "Turret" gives the panel
    /// "TurretInfoPanel", the text "TurretInfoText" starting "TURRET - COST ", and
    /// "BuildTurretButton" with an Animator.
    /// </summary>
    static GameObject Weapon(string kind, GameObject parent, Prefabs.Lv[] lv, string about, out Button buildButton)
    {
        GameObject p = Info(kind + "InfoPanel", parent,
            kind.ToUpper() + " - COST " + lv[0].cost + " - RANGE " + lv[0].range + " - " + about);
        buildButton = Btn("Build" + kind + "Button", p);
        buildButton.gameObject.AddComponent<Animator>();
        return p;
    }

    // A button with a coin (child 0), a price (child 1) and a label (child 2).
    static Button Priced(string name, GameObject parent, string price, string label)
    {
        // "AddSoldierButton" gets the children "AddSoldierCoin", "AddSoldierPrice" and
        // "AddSoldierButtonText", in that order.
        Button bt = Btn(name, parent);
        Img(name.Replace("Button", "Coin"), bt.gameObject);
        Txt(name.Replace("Button", "Price"), bt.gameObject, price);
        Txt(name + "Text", bt.gameObject, label);
        return bt;
    }

    // The panel over a built tile, and the upgrade panel with its numbers, sliders and perks.
    static void UpgradePanel(Hud h, GameObject canvas)
    {
        build b = h.Build;
        BuildModelUI m = h.Models;
        Perks p = h.Perks;
        m.MoneyScript = h.Money;
        // The built-tile panel and the upgrade window both start hidden.
        m.BuiltSelect = Ui("BuiltSelect", canvas, false);
        // One UpgradeUI object is shared by build, BuildModelUI and GlobalScript.
        GameObject ui = b.UpgradeUI = m.UpgradeUI = h.Global.UpgradeUI = Ui("UpgradeUI", canvas, false);
        // The window is activated first and then ShowUpgradeUI is called.
        Btn("OpenUpgradeButton", m.BuiltSelect, () => { ui.SetActive(true); m.ShowUpgradeUI(); });

        GameObject panel = b.UpgradePanel = Ui("UpgradePanel", ui);
        m.UpgradeSprite = Img("UpgradeSprite", panel).gameObject;
        b.Stars = new[] { Img("Star1", panel).gameObject, Img("Star2", panel).gameObject, Img("Star3", panel).gameObject };
        m.UpgradeLevel = Txt("UpgradeLevel", panel);
        m.UpgradeTime = Txt("UpgradeTime", panel);
        m.RefundAmount = Txt("RefundAmount", panel);
        m.DamageNumericalValue = Txt("DamageNumericalValue", panel);
        m.FireRateNumericalValue = Txt("FireRateNumericalValue", panel);
        // Damage sliders run to 150; fire rate and range sliders run to 10.
        m.DamageCurrentValue = Sld("DamageCurrentValue", panel, 150);
        m.DamageUpgradeValue = Sld("DamageUpgradeValue", panel, 150);
        m.FirerateCurrentValue = Sld("FirerateCurrentValue", panel, 10);
        m.FirerateUpgradeValue = Sld("FirerateUpgradeValue", panel, 10);
        m.RangeCurrentValue = Sld("RangeCurrentValue", panel, 10);
        m.RangeUpgradeValue = Sld("RangeUpgradeValue", panel, 10);

        b.UpgradeButton = Btn("UpgradeButton", panel);
        // BuildModelUI.UpgradeButton and build.UpgradeButtonObject are the same GameObject.
        m.UpgradeButton = b.UpgradeButtonObject = b.UpgradeButton.gameObject;
        Txt("UpgradeButtonText", m.UpgradeButton, "UPGRADE");
        Img("UpgradeCoinIcon", m.UpgradeButton);
        m.UpgradePrice = Txt("UpgradePrice", m.UpgradeButton);
        // Starts hidden. InstantUpgrade is added as a listener before the magic wand sound.
        Button instant = Btn("InstantUpgradeButton", panel, m.InstantUpgrade, false);
        instant.onClick.AddListener(h.Sounds.GetComponent<Sounds>().PlayMagicWand);
        m.InstantUpgradeButton = instant.gameObject;
        Img("InstantUpgradeGemIcon", m.InstantUpgradeButton);
        Txt("InstantUpgradeCost", m.InstantUpgradeButton);
        b.DeleteButton = Btn("DeleteButton", panel);
        Txt("DeleteButtonText", b.DeleteButton.gameObject, "SELL");
        // This close button hides the whole UpgradeUI, not just the panel.
        Close("CloseUpgradeButton", panel, ui);

        GameObject scroll = Ui("PerksScroll", panel);
        p.ScrollContent = Ui("PerksContent", scroll);
        // The no-perks notice starts hidden.
        p.NoPerksSection = Ui("NoPerksSection", p.ScrollContent, false);
        Txt("NoPerksText", p.NoPerksSection, "NO PERKS FOR THIS WEAPON YET");
        // The section goes out through the out parameter and the button object is returned.
        p.AddLaserPerkButton = Perk("Laser", p.ScrollContent, "A LASER BEAM THAT DAMAGES THE TARGET", p.AddLaserPerk, out p.LaserSection);
        p.AddAirPerkButton = Perk("Air", p.ScrollContent, "TARGETS AIR ENEMIES", p.AddAirPerk, out p.AirSection);
        p.AddFreezeLaserPerkButton = Perk("FreezeLaser", p.ScrollContent, "A BEAM THAT HALVES THE TARGET'S SPEED", p.AddFreezeLaserPerk, out p.FreezeLaserSection);
    }

    // A perk section; its button has an icon (child 0) and a label (child 1). Each perk costs 5 gems.
    static GameObject Perk(string name, GameObject parent, string about, UnityEngine.Events.UnityAction add, out GameObject section)
    {
        // "Laser" gives "LaserSection", "LaserPerkText", "AddLaserPerkButton", "LaserPerkIcon" and
        // "AddLaserPerkButtonText". The section starts hidden.
        section = Ui(name + "Section", parent, false);
        Txt(name + "PerkText", section, about + " - 5 GEMS");
        Button bt = Btn("Add" + name + "PerkButton", section, add);
        Img(name + "PerkIcon", bt.gameObject);
        Txt("Add" + name + "PerkButtonText", bt.gameObject, "ADD PERK");
        return bt.gameObject;
    }
}
